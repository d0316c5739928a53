/*
 * Lists the products of one product class, chosen by FileName and the site language, together with
 * the classes ChildIdList returns for it. Products are shown in a grid of rows by columns with
 * paging, plus a cart summary. Page_PreInit picks the master file, and Page_Load reads layout and
 * money settings and sizes the pager and ProductList. On postbacks, Bind fills the title, side
 * menu, breadcrumb, product page and login panels. PageChanging stores the new index and
 * PageChanged rebinds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class Product : System.Web.UI.Page {

    /// <summary>
    /// Layout defaults, each overwritten by its menu config value when that lookup succeeds; they
    /// are protected so the page markup can read them.
    /// </summary>
    protected int _rowNum = 5;
    protected int _columnsNum = 3;
    protected int _width = 100;
    protected int _height = 100;
    protected int _titleLength = 10;
    protected int _shortContentLength = 30;
    protected string _moneyUnit="￥";
    protected string productListTitle;

    protected override void InitializeCulture() {
        UICulture = Website.GetUICulture();
    }

    /// <summary>
    /// With FileName "shoes" and language "1" it tries shoes-3_1.master, then Product.master, then
    /// Page.master in the culture folder, and finally the default Page.master.
    /// </summary>
    private void Page_PreInit(object sender, System.EventArgs e) {
        string fileName = Request.QueryString["FileName"].Trim();
        string language = Website.GetLanguage();

        string masterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        string masterFile = string.Format("{0}/{1}-3_{2}.master",masterPath,fileName,language);
        if (FSO.FileValid(Server.MapPath(masterFile))) {
            this.MasterPageFile = masterFile;
            return;
        }

        masterFile = string.Format("{0}/Product.master", masterPath);
        if (FSO.FileValid(Server.MapPath(masterFile))) {
            this.MasterPageFile = masterFile;
            return;
        }

        masterFile = string.Format("{0}/Page.master", masterPath);
        if (FSO.FileValid(Server.MapPath(masterFile))) {
            this.MasterPageFile = masterFile;
            return;
        }
        this.MasterPageFile = "~/Master/Default/Page.master";
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        this.MaintainScrollPositionOnPostBack =true;

        ProductListPager.EnableUrlRewriting = Website.IsURLRewriter();
        ProductListPager.UrlRewritePattern = "./%FileName%-3_%Language%_{0}." + Website.HTMLExtension();

        ProductListPager.RecordCount = 583640; //要显示的记录的总数
        ProductListPager.PageIndexOutOfRangeErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "PageIndexOutOfRangeErrorMessage").ToString(); //用户输入的页码超出了起始页和最后一页的指定范围
        ProductListPager.InvalidPageIndexErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "InvalidPageIndexErrorMessage").ToString();
        ProductListPager.SubmitButtonText = this.GetGlobalResourceObject("WebResourcesGlobal", "PagerSubmitButtonText").ToString();

        // One try covers all settings, so a failure stops at that setting. If ProductListWidth is
        // bad, rows and columns keep their new values while width, height, lengths and money unit
        // keep their defaults.
        try {
            _rowNum = Convert.ToInt32(Website.GetMenuConfigHtmlValue("ProductRowNum"));
            _columnsNum = Convert.ToInt32(Website.GetMenuConfigHtmlValue("ProductColumnsNum"));
            _width = Convert.ToInt32(Website.GetMenuConfigHtmlValue("ProductListWidth"));
            _height = Convert.ToInt32(Website.GetMenuConfigHtmlValue("ProductListHeight"));
            _titleLength = Convert.ToInt32(Website.GetMenuConfigHtmlValue("ProductListTitleLength"));
            _shortContentLength = Convert.ToInt32(Website.GetMenuConfigHtmlValue("ProductListShortContentLength"));
            _moneyUnit = Website.GetMenuConfigHtmlValue("MoneyUnit");
        } catch { }

        // One page holds a full grid: 5 rows by 3 columns gives a page size of 15, and the list
        // wraps after 3 items per row.
        ProductListPager.PageSize = _rowNum * _columnsNum;
        ProductList.RepeatColumns = _columnsNum;

        // Load precedes the pager events, so a page change binds once here with the old index and
        // again from PageChanged with the new one.
        if (IsPostBack) {
            Bind();
        }
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    protected void Bind() {
        string FileName = Request.QueryString["FileName"].Trim();
        // A FileName outside lowercase letters, digits and underscores of up to 30 characters
        // skips every query and the cart summary too.
        if (Strings.RegexValid(FileName, "^[a-z0-9_]{0,30}$")) {
            DbFactory dbFactory = new DbFactory();
            IDb db = dbFactory.DriverDb();
            db.Open();

            //取得栏目信息
            DataRow rowProductClass = db.TopRow("MenuId,ClassName,ProductClassId", "productClass", "FileName='" + FileName + "' AND SiteLanguage=" + Website.GetLanguage() + " ", "");
            // With no matching class row, the title, menus, list and login panels stay unbound,
            // but the cart summary below is still filled.
            if (rowProductClass != null) {
                string menuName = (string)rowProductClass["ClassName"];
                this.Page.Title = string.Format("{0} - {1}", menuName, Website.GetHtmlValue("WebsiteTitle"));

                productListTitle = menuName;
                PageMainContentTitle.Text = productListTitle;

                DataTable ProductClassDataTable = db.DataTable("ClassName,FileName,ParentId,ProductClassId", "productClass", "MenuId=" + (string)rowProductClass["MenuId"], "OrderId ASC");

                PageSideMenu.MenuAttributer = "product";
                PageSideMenu.DataSource = ProductClassDataTable;
                PageSideMenu.DataBind();

                //当前位置
                string url;
                if (Website.IsURLRewriter()) {
                    url = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                } else {
                    url = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
                }
                SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>{2}", url, this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), Function.PopulateSiteMapPath(ProductClassDataTable, "ClassName", "ProductClassId", "ParentId", (string)rowProductClass["ProductClassId"], "FileName", "3"));


                string productClassId = (string)rowProductClass["ProductClassId"];
                // ChildIdList works from the class table's ProductClassId and ParentId columns,
                // starting at this class. Its result fills the IN clause, so the count and the
                // page query cover the same classes.
                string childList = Function.ChildIdList(ProductClassDataTable, "ProductClassId", "ParentId", productClassId, true);

                string condition = "MenuId=" + (string)rowProductClass["MenuId"] + "" +
                    " AND ProductClassId IN(" + childList + ")";
                ProductListPager.RecordCount = db.Scalar("count(ProductId)", "ProductList", condition);

                // Newest products come first, with ties broken by class id and then OrderId. Only
                // the pager's current page is requested, with ProductId as the key.
                DataTable ProductTable = db.DataTablePageSplit("ClassName,ProductId,ProductName,ProductNumber,Price,PicPathSmall,ProductShortContent,FileName",
                    "ProductList",
                    condition,
                    "AddTime DESC,ProductClassId ASC,OrderId ASC",
                    ProductListPager.CurrentPageIndex.ToString(),
                    ProductListPager.PageSize.ToString(),
                    "ProductId");
                ProductList.DataSource = ProductTable;
                ProductList.DataBind();

                PlealseLogin.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();
                DataRow rowMenu = db.TopRow("Encrypt", "menu", "MenuId=" + (string)rowProductClass["MenuId"], "");
                // Permission key for this class: ProductClassId 8 gives 3_8_a, tested against the
                // menu's Encrypt value. A true result shows NoLoginPanel.
                string definition = string.Format("3_{0}_a", (string)rowProductClass["ProductClassId"]);
                if (MemberLogin.RoleValidate((string)rowMenu["Encrypt"], definition)) {
                    NoLoginPanel.Visible = true;
                    LoginPanel.Visible = false;
                }
            }
            db.Close();

            // The cart summary is filled after the connection closes. Gross gets the money unit as
            // a prefix.
            GoodsCount.Text = CartObj.GetGoodsCount().ToString();
            Gross.Text = _moneyUnit + CartObj.GetGross();
            // With language 1, clicking the cart button runs return CartOpen(0,1); in the browser.
            ShowCartBt.Attributes.Add("OnClick", string.Format("return CartOpen(0,{0});", Website.GetLanguage()));
        }
    }

    protected void ProductListPager_PageChanged(object src, EventArgs e) {
        Bind();
    }

    protected void ProductListPager_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e) {
        ProductListPager.CurrentPageIndex = e.NewPageIndex;
    }
}
