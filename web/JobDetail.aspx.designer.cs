using System.Web.UI;
using System.Web.UI.WebControls;

public partial class JobDetail
{
    protected Literal JobTitle;
    protected Literal JobContent;
    protected Button ResumeBt;
    protected Literal SideMenuTitle;
    protected Literal SiteMapPath;
    protected Label PlealseLogin;
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
}
