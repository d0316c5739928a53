/*
 * Lists the articles of one article class, chosen by the FileName query value, with paging, a side
 * menu of all classes in the same menu, a breadcrumb and a switch between two login panels.
 * InitializeCulture sets the UI culture first, and Page_PreInit then picks the most specific
 * master page file that exists for that culture. Page_Load configures the pager from resources and
 * menu config. Bind opens one connection, reads the class row and fills the menu, breadcrumb,
 * repeater and panels. It runs on postbacks from Page_Load, and from the pager's PageChanged after
 * PageChanging has stored the new page index.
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
using PelsaVio.Data;
using PelsaVio.Control;
using FredCK.FCKeditorV2;
using Wuqi.Webdiyer;
using PelsaVio.Server;
using System.Data.SqlClient;
using System.Data.OleDb;
using PelsaVio.Web.Server;

public class Article : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region 页面控件
    protected global::PelsaVio.Control.SideMenu PageSideMenu;
    protected global::System.Web.UI.WebControls.Literal SiteMapPath;
    protected global::System.Web.UI.WebControls.Label PlealseLogin;
    protected global::PelsaVio.Control.MemberLogin MemberLogin1;
    protected global::System.Web.UI.WebControls.Panel NoLoginPanel;
    protected global::System.Web.UI.WebControls.Repeater ArticleList;
    protected global::Wuqi.Webdiyer.AspNetPager ArticleListPager;
    protected global::System.Web.UI.WebControls.Panel LoginPanel;
    /// <summary>
    /// Set by Bind to the class name; it stays null when Bind does not run or finds no class row.
    /// </summary>
    protected string articleListTitle;
    #endregion

    #region 页面事件
    protected override void InitializeCulture()
    {
        // Runs before PreInit, so Website.GetUICulture decides both the resource culture and the
        // master folder name used in Page_PreInit.
        UICulture = Website.GetUICulture();

    }
    /// <summary>
    /// The master page has to be assigned before initialisation, so the choice is made here. It
    /// tries a file for this class and language, then the culture's Article.master, then its
    /// Page.master, returning on the first one FSO.FileValid accepts. The Default folder's
    /// Page.master is used when none is accepted. A request without a FileName query value fails at
    /// the Trim call.
    /// </summary>
    private void Page_PreInit(object sender, EventArgs e)
    {
        //文件名
        string _FileName = Request.QueryString["FileName"].Trim();
        //当前访问的语言版本
        string _Language = Website.GetLanguage();

        //文件夹路径
        string masterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        //例：zh-CN/menu01-1_0.master
        string masterFile = string.Format("{0}/{1}-1_{2}.master", masterPath, _FileName, _Language);
        // Server.MapPath turns the virtual path into a physical one for the check, while
        // MasterPageFile keeps the virtual form.
        if (FSO.FileValid(Server.MapPath(masterFile)))
        {
            this.MasterPageFile = masterFile;
            return;
        }
        //例：zh-CN/Article.master
        masterFile = string.Format("{0}/Article.master", masterPath);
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
        #region 代码优化
        string _FileName = Request.QueryString["FileName"].Trim();
        #endregion
        #region 页面设置
        // Keeps the scroll position across the pager's postbacks.
        this.MaintainScrollPositionOnPostBack = true;
        //页面翻页设置
        ArticleListPager.EnableUrlRewriting = Website.IsURLRewriter();
        // AspNetPager fills %FileName% and %Language% from the query string and {0} with the page
        // number. For example, FileName menu01, language 0, page 3 and extension html give
        // ./menu01-1_0_3.html.
        ArticleListPager.UrlRewritePattern = "./%FileName%-1_%Language%_{0}." + PelsaVio.Web.Website.HTMLExtension();
        // Bind overwrites this with the counted rows whenever it runs.
        ArticleListPager.RecordCount = 583640;
        // These three lookups must exist in WebResourcesGlobal, because ToString is called on each
        // result.
        ArticleListPager.PageIndexOutOfRangeErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "PageIndexOutOfRangeErrorMessage").ToString();
        ArticleListPager.InvalidPageIndexErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "InvalidPageIndexErrorMessage").ToString();
        ArticleListPager.SubmitButtonText = this.GetGlobalResourceObject("WebResourcesGlobal", "PagerSubmitButtonText").ToString();
        try
        {
            // If ArticlePageSize is missing or not a number, the catch keeps the pager's own page
            // size and the default dateTimeFormat, because the date line comes after the failed
            // conversion.
            ArticleListPager.PageSize = System.Convert.ToInt32(Website.GetMenuConfigHtmlValue("ArticlePageSize"));
            dateTimeFormat = Website.GetMenuConfigHtmlValue("ArticleDateTimeFormat");
        }
        catch
        {
        }
        #endregion
        // The first request only configures the pager; rows are bound on postbacks here and
        // through the pager events.
        if (IsPostBack)
        {
            Bind();
        }
    }
    /// <summary>
    ///绑定数据
    /// </summary>
    protected void Bind()
    {
        string _FileName = Request.QueryString["FileName"].Trim();
        //合法性验证
        if (Strings.RegexValid(_FileName, "^[a-z0-9_]{0,30}$"))
        {
            // Reached only when FileName matches ^[a-z0-9_]{0,30}$, which also accepts an empty
            // name; the name is then formatted straight into the SQL condition.
            DbFactory dbFactory = new DbFactory();
            //创建数据库访问组件
            IDb db = dbFactory.DriverDb();
            // This connection serves every query in the block and is closed at its end.
            db.Open();
            //当前栏目ID
            DataRow csDr = db.TopRow("MenuId,ClassName,ArticleClassId", "articleClass", String.Format("FileName='{0}' AND SiteLanguage={1} ", _FileName, Website.GetLanguage()), "");
            // With no class row for this name and language, no control is filled and only the
            // connection is closed.
            if (csDr != null)
            {
                // The title reads, for example, "News - Site Name", with the class name first and
                // the WebsiteTitle value second.
                this.Page.Title = string.Format("{0} - {1}", (string)csDr["ClassName"], Website.GetHtmlValue("WebsiteTitle"));
                this.articleListTitle = (string)csDr["ClassName"];
                //侧边栏目数据绑定
                DataTable dt = db.DataTable("ClassName,FileName,ParentId,ArticleClassId", "articleClass", string.Format("MenuId={0}", (string)csDr["MenuId"]), "OrderId ASC");
                // The "article" attribute and the table of every class in this menu, ordered by
                // OrderId, feed the side menu.
                this.PageSideMenu.MenuAttributer = "article";
                this.PageSideMenu.DataSource = dt;
                PageSideMenu.DataBind();
                string indexUrl;
                // With rewriting on and language 0, the home link is index_0.html for extension
                // html; with it off, it is Index.aspx?Language=0.
                if (Website.IsURLRewriter())
                {
                    indexUrl = string.Format(@"index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                }
                else
                {
                    indexUrl = string.Format(@"Index.aspx?Language={0}", Website.GetLanguage());
                }
                // PopulateSiteMapPath walks dt through ArticleClassId and ParentId from the
                // current class. The "1" matches the -1_ form that search.aspx.cs uses for article
                // class URLs.
                this.SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>{2}", indexUrl, this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), Function.PopulateSiteMapPath(dt, "ClassName", "ArticleClassId", "ParentId", (string)csDr["ArticleClassId"], "FileName", "1"));
                //应用分页设置
                //取得栏目Id列表
                string articleClassId = (string)csDr["ArticleClassId"];
                // The id list from ChildIdList goes inside IN(...), so both the count and the page
                // query cover the same set of classes.
                string csList = Function.ChildIdList(dt, "ArticleClassId", "ParentId", articleClassId, true);
                string condition = string.Format("MenuId={0} AND ArticleClassId IN({1})", (string)csDr["MenuId"], csList);
                // RecordCount comes from the same condition as the page query, which keeps the
                // pager's page count in step with the rows.
                ArticleListPager.RecordCount = db.Scalar("count(ArticleId)", "ArticleList", condition);
                // The page index and page size are passed as strings, and ArticleId is the key
                // column used for splitting. Rows are ordered newest AddTime first.
                DataTable articleListDt = db.DataTablePageSplit("[ClassName],[FileName],[ArticleId],[Title],[Author],[AddTime]", "ArticleList", condition, "AddTime DESC,ArticleClassId ASC,OrderId ASC", ArticleListPager.CurrentPageIndex.ToString(), ArticleListPager.PageSize.ToString(), "ArticleId");
                this.ArticleList.DataSource = articleListDt;
                ArticleList.DataBind();
                //显示只有登录才能观看的提示文字
                this.PlealseLogin.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();
                //请先登录后查看
                //验证面板权限
                DataRow mcDr = db.TopRow("Encrypt", "menu", string.Format("MenuId={0}", (string)csDr["MenuId"]), "");
                // The key has the form type_class_letter; for ArticleClassId 12 it becomes
                // "1_12_a".
                string[] visitStr = new string[3];
                visitStr[0] = "1";
                visitStr[1] = (string)csDr["ArticleClassId"];
                visitStr[2] = "a";
                string roleEncrypt = string.Format("{0}_{1}_{2}", visitStr);
                // When RoleValidate returns true for the menu's Encrypt value and this key,
                // NoLoginPanel is shown and LoginPanel hidden; otherwise both keep their markup
                // visibility.
                if (PelsaVio.Web.MemberLogin.RoleValidate((string)mcDr["Encrypt"], roleEncrypt))
                {
                    this.NoLoginPanel.Visible = true;
                    this.LoginPanel.Visible = false;
                }

            }
            db.Close();
        }
    }

    /// <summary>
    /// Binds the page index that PageChanging stored just before.
    /// </summary>
    protected void ArticleListPager_PageChanged(object src, EventArgs e)
    {
        Bind();
    }
    /// <summary>
    /// Stores the requested index so the following Bind queries that page.
    /// </summary>
    protected void ArticleListPager_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        this.ArticleListPager.CurrentPageIndex = e.NewPageIndex;
    }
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
    #endregion

    #region 页面参数
    /// <summary>
    /// Page_Load replaces this default with ArticleDateTimeFormat when reading the config succeeds.
    /// </summary>
    protected string dateTimeFormat = "yyyy/MM/dd";
    #endregion
}
