using System.Web.UI.WebControls;
using PelsaVio.Control;
using Wuqi.Webdiyer;

public partial class Product
{
    protected AspNetPager ProductListPager;
    protected DataList ProductList;
    protected Literal PageMainContentTitle;
    protected SideMenu PageSideMenu;
    protected Literal SiteMapPath;
    protected Label PlealseLogin;
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
    protected Label GoodsCount;
    protected Label Gross;
    protected Button ShowCartBt;
}
