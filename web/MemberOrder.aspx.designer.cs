using System.Web.UI;
using System.Web.UI.WebControls;

public partial class MemberOrder
{
    protected Literal SiteMapPath;
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
    protected GridView OrderList;
}
