// Stand-in for the class ASP.NET generates from a Global.asax: the decompiled pages declare
// an ApplicationInstance property of this type. The site has no Global.asax, so nothing clashes.
namespace ASP
{
    public class global_asax : System.Web.HttpApplication
    {
    }
}
