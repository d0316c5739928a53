using System.Web.UI.WebControls;
using PelsaVio.Control;

public partial class PageView
{
    protected Literal PageMainContentTitle;
    protected Literal PageMainContent;
    protected SideMenu PageSideMenu;
    protected Literal SiteMapPath;
    protected Label PlealseLogin;
    protected Panel LoginPanel;
    protected Panel NoLoginPanel;
}
