// Pages import these two namespaces (search, productDetail, article) without using anything from them; a using
// directive needs the namespace to hold a type, so each holds one empty class.
namespace PelsaVio.Server
{
    /// <summary>Placeholder: the namespace exists because pages import it.</summary>
    public static class ServerNamespace
    {
    }
}

namespace PelsaVio.Web.Server
{
    /// <summary>Placeholder: the namespace exists because pages import it.</summary>
    public static class ServerNamespace
    {
    }
}
