using System.Web.UI.WebControls;
using Wuqi.Webdiyer;

public partial class MemberMessage
{
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
    protected Literal SiteMapPath;
    protected AspNetPager MessageListPager;
    protected Repeater MessageListRepeater;
}
