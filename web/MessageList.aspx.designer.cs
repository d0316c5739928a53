using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;

public partial class MessageList
{
    protected AspNetPager MessageListPager;
    protected HyperLink AddMessageLink;
    protected HyperLink MessageListLink;
    protected HtmlGenericControl MessageListLi;
    protected Label SideMenuTitle;
    protected Literal PageMainContentTitle;
    protected Repeater MessageListRepeater;
    protected Literal SiteMapPath;
    protected Label PlealseLogin;
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
}
