using System.Web.UI;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;

public partial class Job
{
    protected AspNetPager JobListPager;
    protected Literal SideMenuTitle;
    protected Literal SiteMapPath;
    protected Repeater JobList;
    protected Label PlealseLogin;
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
}
