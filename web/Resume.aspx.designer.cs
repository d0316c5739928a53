using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class Resume
{
    protected Label JobTitle;
    protected Literal ResumeClew;
    protected TextBox FullName;
    protected FCKeditor ResumeContent;
    protected Literal SideMenuTitle;
    protected Literal SiteMapPath;
    protected Label PlealseLogin;
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
    protected Panel ResumeSendPanel;
}
