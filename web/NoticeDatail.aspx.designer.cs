using System.Web.UI.WebControls;

public partial class NoticeDatail
{
    protected Literal SideMenuTitle;
    protected Literal NoticeTitle;
    protected Literal NoticeContent;
    protected Literal SiteMapPath;
}
