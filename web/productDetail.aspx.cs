/*
 * Shows one product, chosen by the FileName and Id query values, with its price, image, configured
 * attributes, a side menu of the menu's product classes, a breadcrumb, cart totals and a login
 * panel switch. Culture is set in InitializeCulture, and Page_PreInit picks a master page, trying
 * a file for this product first and the default last. Page_Load reads display settings from menu
 * config into the page fields and then calls Bind on every request. Bind reads the product row and
 * the menu's ProductConfig row over one connection, builds the attribute HTML and fills the
 * controls. It finally writes the cart count and total from CartObj.
 */
using PelsaVio.Web;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using PelsaVio.Data;
using PelsaVio.Control;
using FredCK.FCKeditorV2;
using Wuqi.Webdiyer;
using PelsaVio.Server;
using System.Data.SqlClient;
using System.Data.OleDb;
using PelsaVio.Web.Server;

public class ProductDetail : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region 页面控件
    protected global::PelsaVio.Control.SideMenu PageSideMenu;
    protected global::System.Web.UI.WebControls.Label GoodsCountLabel;
    protected global::System.Web.UI.WebControls.Label GoodsCount;
    protected global::System.Web.UI.WebControls.Label GoodsCountUnit;
    protected global::System.Web.UI.WebControls.Label GrossLabel;
    protected global::System.Web.UI.WebControls.Label Gross;
    protected global::System.Web.UI.WebControls.Button ShowCartBt;
    protected global::System.Web.UI.WebControls.Literal SiteMapPath;
    protected global::System.Web.UI.WebControls.Label PlealseLogin;
    protected global::PelsaVio.Control.MemberLogin MemberLogin1;
    protected global::System.Web.UI.WebControls.Panel NoLoginPanel;
    protected global::System.Web.UI.WebControls.Label ProductTitle;
    protected global::System.Web.UI.WebControls.Image BigImage;
    protected global::System.Web.UI.WebControls.Label ClassNameLabel;
    protected global::System.Web.UI.WebControls.Label ClassName;
    protected global::System.Web.UI.WebControls.Label ProductNumberLabel;
    protected global::System.Web.UI.WebControls.Label ProductNumber;
    protected global::System.Web.UI.WebControls.Literal Attribute1Literal;
    protected global::System.Web.UI.WebControls.Label PriceLabel;
    protected global::System.Web.UI.WebControls.Label Price;
    protected global::System.Web.UI.WebControls.Label ProductShortContentLabel;
    protected global::System.Web.UI.WebControls.Label ProductShortContent;
    protected global::System.Web.UI.WebControls.Button CartButton;
    protected global::System.Web.UI.WebControls.Literal ProductContent;
    protected global::System.Web.UI.WebControls.Panel LoginPanel;
    #endregion

    #region 页面事件

    protected override void InitializeCulture()
    {
        // Runs before PreInit, so the culture chosen here also names the master folder.
        UICulture = Website.GetUICulture();

    }
    /// <summary>
    /// Tries, in order, a file for this product, a D3 file for the class, a 3 file for the class,
    /// the culture's ProductDetail.master and its Page.master. It returns on the first file
    /// FSO.FileValid accepts and falls back to the Default Page.master.
    /// </summary>
    private void Page_PreInit(object sender, EventArgs e)
    {
        string _FileName = Request.QueryString["FileName"].Trim();
        //当前访问的语言版本
        string _Language = Website.GetLanguage();
        // Id is used here unvalidated, only to build a file name for the existence check. A
        // request without an Id query value fails at Trim.
        string _Id = Request.QueryString["Id"].Trim();

        string masterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        //例：zh-CN/menu01-D3_1_0.master
        string masterFile = string.Format("{0}/{1}-D3_{2}_{3}.master", masterPath, _FileName, _Id, _Language);
        // The product-specific name comes first so that one product can override its class's
        // layout.
        if (FSO.FileValid(Server.MapPath(masterFile)))
        {
            this.MasterPageFile = masterFile;
            return;
        }
        //例：zh-CN/menu01-D3_0.master
        masterFile = string.Format("{0}/{1}-D3_{2}.master", masterPath, _FileName, _Language);
        if (FSO.FileValid(Server.MapPath(masterFile)))
        {
            this.MasterPageFile = masterFile;
            return;
        }
        //例：zh-CN/menu01-3_0.master
        masterFile = string.Format("{0}/{1}-3_{2}.master", masterPath, _FileName, _Language);
        if (FSO.FileValid(Server.MapPath(masterFile)))
        {
            this.MasterPageFile = masterFile;
            return;
        }

        //例：zh-CN/ProductDetail.master
        masterFile = string.Format("{0}/ProductDetail.master", masterPath);
        if (FSO.FileValid(Server.MapPath(masterFile)))
        {
            this.MasterPageFile = masterFile;
            return;
        }
        //例：zh-CN/Page.master
        masterFile = string.Format("{0}/Page.master", masterPath);
        if (FSO.FileValid(Server.MapPath(masterFile)))
        {
            this.MasterPageFile = masterFile;
            return;
        }
        //加载模板
        this.MasterPageFile = "~/Master/Default/Page.master";
    }
    protected void Page_Load(object sender, System.EventArgs e)
    {
        #region 页面设置
        this.MaintainScrollPositionOnPostBack = true;
        // If one conversion fails, the earlier ones keep their new values. For example, a valid
        // width with an invalid height leaves the new width, height 100 and the default money
        // unit.
        try
        {
            _width = System.Convert.ToInt32(Website.GetMenuConfigHtmlValue("ProductDetailWidth"));
            _height = System.Convert.ToInt32(Website.GetMenuConfigHtmlValue("ProductDetailHeight"));
            _moneyUnit = Website.GetMenuConfigHtmlValue("MoneyUnit");
        }
        catch
        {
        }
        #endregion
        // Unlike Article, Bind runs on every request, postbacks included.
        Bind();
    }
    /// <summary>
    ///绑定数据
    /// </summary>
    protected void Bind()
    {
        string _FileName = Request.QueryString["FileName"].Trim();
        string _Id = Request.QueryString["Id"].Trim();
        //合法性验证
        if (Strings.RegexValid(_FileName, "^[a-z0-9_]{0,30}$") && Strings.RegexValid(_Id, "^[0-9]{0,10}$"))
        {
            // Reached only when FileName matches ^[a-z0-9_]{0,30}$ and Id is 0 to 10 digits; both
            // go straight into the SQL condition. When either check fails, the cart totals below
            // are skipped too.
            DbFactory dbFactory = new DbFactory();
            //创建数据库访问组件
            IDb db = dbFactory.DriverDb();
            db.Open();
            //当前栏目ID
            DataRow dr = db.TopRow("ClassName,MenuId,ProductName,Price,ProductNumber,ProductClassId,ProductId,ProductContent,ProductShortContent,PicPathSmall,PicPathBig,AddTime,Attribute0,Attribute1,Attribute2,Attribute3,Attribute4,Attribute5,Attribute6,Attribute7,Attribute8,Attribute9,Attribute10,Attribute11,Attribute12,Attribute13,Attribute14", "productList", string.Format("FileName='{0}' AND ProductId={1}  AND SiteLanguage={2}", _FileName, _Id, Website.GetLanguage()), "");
            // When no product matches, the controls keep their markup content, but the cart totals
            // after the connection closes are still filled.
            if (dr != null)
            {
                string dateTimeFormat = Website.GetMenuConfigHtmlValue("ProductDateTimeFormat");
                
                    // Format items are reordered so the title reads product name, class name, then
                    // WebsiteTitle.
                    this.Page.Title = string.Format("{2} - {0} - {1}", (string)dr["ClassName"], Website.GetHtmlValue("WebsiteTitle"), (string)dr["ProductName"]);
                    this.ProductTitle.Text = (string)dr["ProductName"];
                    this.ClassName.Text = (string)dr["ClassName"];
                    this.ProductNumber.Text = (string)dr["ProductNumber"];
                    // The Price column is read as a string and reformatted. For example, "12.5"
                    // becomes "12.50", shown as ￥12.50 with the default unit.
                    this.Price.Text = _moneyUnit + System.Convert.ToSingle((string)dr["Price"]).ToString("0.00");
                    this.ProductShortContent.Text = (string)dr["ProductShortContent"];
                    this.ProductContent.Text = (string)dr["ProductContent"];
                    // The big image is always sized to the configured width and height, defaulting
                    // to 100 by 100.
                    this.BigImage.ImageUrl = (string)dr["PicPathBig"];
                    this.BigImage.Width = _width;
                    this.BigImage.Height = _height;
                    // The onclick returns CartOpen's result, so that script decides whether the
                    // button's postback goes ahead. CartOpen gets the product Id and the language.
                    this.CartButton.Attributes.Add("OnClick", string.Format("return CartOpen({0},{1});", _Id, Website.GetLanguage()));
                    //商品相关参数
                    //当前菜单下的商品参数
                    DataRow configDr = db.TopRow("ProductConfigId,AttributeNum,Attribute0,Attribute1,Attribute2,Attribute3,Attribute4,Attribute5,Attribute6,Attribute7,Attribute8,Attribute9,Attribute10,Attribute11,Attribute12,Attribute13,Attribute14", "ProductConfig", string.Format("MenuId={0}", (string)dr["MenuId"]), "");
                    StringBuilder sbMenuConfig = new StringBuilder();
                    // Needs a ProductConfig row for the product's menu, and AttributeNum may be at
                    // most 15, since only Attribute0 to Attribute14 are selected. The label comes
                    // from the config row and the value from the product row with the same index.
                    for (int i = 0; i < System.Convert.ToInt32(configDr["AttributeNum"]); i++)
                    {
                        // For AttributeNum 2, two div blocks are written, with the index suffix 0
                        // and 1 on their class names.
                        sbMenuConfig.AppendFormat("<div>\n" +
                            "<span>{0}{1}</span class=\"attributeLabel{3}\">\n" +
                            "<span class=\"attribute{3}\">{2}</span>\n" +
                            "</div>\n",
                            (string)configDr["Attribute" + i.ToString()],
                            this.GetLocalResourceObject("Colon.Text").ToString(),
                            (string)dr["Attribute" + i.ToString()],
                            i.ToString());
                    }
                    this.Attribute1Literal.Text = sbMenuConfig.ToString();
                    //侧边栏目数据绑定
                    DataTable cs = db.DataTable("ClassName,FileName,ParentId,ProductClassId", "productClass", string.Format("MenuId={0}", (string)dr["MenuId"]), "OrderId ASC");
                    // The "Product" attribute and the menu's product classes, ordered by OrderId,
                    // feed the side menu.
                    PageSideMenu.MenuAttributer = "Product";
                    PageSideMenu.DataSource = cs;
                    this.PageSideMenu.DataBind();
                    string indexUrl;
                    if (Website.IsURLRewriter())
                    {
                        indexUrl = string.Format(@"index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                    }
                    else
                    {
                        indexUrl = string.Format(@"Index.aspx?Language={0}", Website.GetLanguage());
                    }
                    // After the home link and the class path built with type code "3", a &gt;
                    // separator and the SiteMapPathContentText resource form the last crumb.
                    this.SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>{2}&gt;{3}", indexUrl, this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), Function.PopulateSiteMapPath(cs, "ClassName", "ProductClassId", "ParentId", (string)dr["ProductClassId"], "FileName", "3"), this.GetGlobalResourceObject("WebResourcesGlobal", "SiteMapPathContentText").ToString());
                    //显示只有登录才能观看的提示文字
                    this.PlealseLogin.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();
                    //请先登录后查看
                    //验证面板权限
                    DataRow mc = db.TopRow("Encrypt", "menu", string.Format("MenuId={0}", (string)dr["MenuId"]), "");
                    // For ProductClassId 7 the key becomes "3_7_b".
                    string[] visitStr = new string[3];
                    visitStr[0] = "3";
                    visitStr[1] = (string)dr["ProductClassId"];
                    visitStr[2] = "b";
                    string roleEncrypt = string.Format("{0}_{1}_{2}", visitStr);
                    // When RoleValidate returns true, NoLoginPanel is shown and LoginPanel hidden.
                    if (PelsaVio.Web.MemberLogin.RoleValidate((string)mc["Encrypt"], roleEncrypt))
                    {
                        this.NoLoginPanel.Visible = true;
                        this.LoginPanel.Visible = false;
                    }
            }
            db.Close();
            // The cart count and total come from CartObj, so they appear even when no product row
            // was found. The total gets the same money unit prefix as the price.
            this.GoodsCount.Text = CartObj.GetGoodsCount().ToString();
            this.Gross.Text = _moneyUnit + CartObj.GetGross();
            // Passing 0 in place of a product Id makes CartOpen open the cart without adding a
            // product.
            this.ShowCartBt.Attributes.Add("OnClick", string.Format("return CartOpen(0,{0});", Website.GetLanguage()));
        }
    }
    #endregion

    #region 代码优化

    #region 自动生成的代码
    /// <summary>
    /// Profile 属性。
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            // Typed view of Context.Profile; the cast throws if the profile object is not a
            // DefaultProfile.
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// ApplicationInstance 属性。
    /// </summary>
    protected new ASP.global_asax ApplicationInstance {
        get {
            // Typed view of the application instance as the site's global_asax class.
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    #endregion
    #endregion

    #region 页面参数
    /// <summary>
    /// These defaults stay in effect when Page_Load cannot read or convert the config values.
    /// </summary>
    protected int _width = 100;
    protected int _height = 100;
    protected string _moneyUnit = "￥";
    #endregion
}
