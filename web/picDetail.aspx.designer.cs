using System.Web.UI.WebControls;

public partial class PicDetail
{
    protected PelsaVio.Control.SideMenu PageSideMenu;
    protected Literal SiteMapPath;
    protected Label PlealseLogin;
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
    protected Literal PicTitle;
    protected Literal PicContent;
    protected Image BigImage;
}
