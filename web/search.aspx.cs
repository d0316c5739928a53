/*
 * Runs a keyword search over single pages, article classes, articles, picture classes, pictures,
 * product classes and products in the current language, then shows one page of the merged hits.
 * Page_Load configures the pager and calls Bind on every request. Bind takes the key from the text
 * box, or, when the box is empty, from the key query or form value, and queries each table over
 * one connection. Each row gets a url in the rewritten or plain form, and rows from the later
 * tables are imported into the single-page table. The combined count feeds the pager, and only the
 * current page's rows are copied into a cloned table for the repeater.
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

public class PelsaVioSearch : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region 页面控件
    protected global::System.Web.UI.WebControls.Label SideMenuTitle;
    protected global::System.Web.UI.WebControls.Literal SiteMapPath;
    protected global::System.Web.UI.WebControls.Literal ArticleListTitle;
    protected global::System.Web.UI.WebControls.TextBox KeyTextBox;
    protected global::System.Web.UI.WebControls.Button SearchButton;
    protected global::System.Web.UI.WebControls.Repeater SearchList;
    protected global::Wuqi.Webdiyer.AspNetPager SearchListPager;
    #endregion

    #region 页面事件
    protected override void InitializeCulture()
    {
        UICulture = Website.GetUICulture();

    }
    private void Page_PreInit(object sender, EventArgs e)
    {

        // Tries the culture's Search.master, then its Page.master, and falls back to the Default
        // Page.master.
        string masterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        //例：zh-CN/Search.master
        string masterFile = string.Format("{0}/Search.master", masterPath);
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
        //页面翻页设置
        SearchListPager.EnableUrlRewriting = false;
        SearchListPager.UrlRewritePattern = "./%FileName%-1_%Language%_{0}." + PelsaVio.Web.Website.HTMLExtension();
        // Bind replaces this with the real hit count, or with 0 for an empty key.
        SearchListPager.RecordCount = 583640;
        SearchListPager.PageIndexOutOfRangeErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "PageIndexOutOfRangeErrorMessage").ToString();
        SearchListPager.InvalidPageIndexErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "InvalidPageIndexErrorMessage").ToString();
        SearchListPager.SubmitButtonText = this.GetGlobalResourceObject("WebResourcesGlobal", "PagerSubmitButtonText").ToString();
        try
        {
            // On a failed conversion, the pager's own page size and the default dateTimeFormat
            // remain.
            SearchListPager.PageSize = System.Convert.ToInt32(Website.GetMenuConfigHtmlValue("ArticlePageSize"));
            dateTimeFormat = Website.GetMenuConfigHtmlValue("ArticleDateTimeFormat");
        }
        catch { }
        #endregion
        // Binding on every request keeps the results in step with the text box after a postback.
        Bind();
    }
    /// <summary>
    ///绑定数据
    /// </summary>
    protected void Bind()
    {
        string key = "";
        // The query string and form are read only when the box is empty, and a non-empty form key
        // overrides the query key.
        if (KeyTextBox.Text == "" || KeyTextBox.Text == null)
        {
            key = Request.QueryString["key"];
            if (key != null && key != "")
            {
                KeyTextBox.Text = key;
            }
            key = Request.Form["key"];
            if (key != null && key != "")
            {
                KeyTextBox.Text = key;
            }
        }
        // A blank key after trimming sets the count to 0 and returns before any query, so the
        // repeater stays unbound.
        key = KeyTextBox.Text.Trim();
        if (key == "" || key == null)
        {
            this.SearchListPager.RecordCount = 0;
            return;
        }
        string indexUrl;
        if (Website.IsURLRewriter())
        {
            indexUrl = string.Format(@"index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
        }
        else
        {
            indexUrl = string.Format(@"Index.aspx?Language={0}", Website.GetLanguage());
        }
        // The breadcrumb's last part is the SideMenuTitle label's markup text, joined to the home
        // link by a plain >.
        this.SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>>{2}", indexUrl, this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), SideMenuTitle.Text);
        this.Page.Title = string.Format("{0} - {1}", SideMenuTitle.Text, Website.GetHtmlValue("WebsiteTitle"));
        // Read once so every URL in this call uses the same form.
        bool urlRewriter = Website.IsURLRewriter();

        DbFactory dbFactory = new DbFactory();
        //创建数据库访问组件
        IDb db = dbFactory.DriverDb();
        db.Open();
        // Doubling quotes lets the key sit inside the quoted LIKE literals; for example, it's
        // becomes it''s.
        key = key.Replace("'", @"''");
        //搜索单页
        DataTable dt = db.DataTable("Title,FileName", "singlePage", string.Format("(title LIKE '%{0}%' OR PageContent LIKE '%{0}%') AND SiteLanguage={1}", key, Website.GetLanguage()), "");
        // These columns give the merged table room for the fields that later rows and the repeater
        // use, and the url column is filled for each row.
        dt.Columns.Add("title");
        dt.Columns.Add("fileName");
        dt.Columns.Add("ClassName");
        dt.Columns.Add("id");
        dt.Columns.Add("url");
        // With rewriting on, single page about in language 0 with extension html gets
        // about-0_0.html; otherwise it gets page.aspx?FileName=about&Language=0.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            dr.BeginEdit();
            if (urlRewriter)
            {
                dr["url"] = string.Format(@"{0}-0_{1}.{2}", dr["FileName"].ToString(), Website.GetLanguage(), Website.HTMLExtension());
            }
            else
            {
                dr["url"] = string.Format(@"page.aspx?FileName={0}&Language={1}", dr["FileName"].ToString(), Website.GetLanguage());
            }
            dr.EndEdit();
        }
        //搜索信息类别
        DataTable dtArticleClass = db.DataTable("ClassName,FileName", "articleClass", string.Format("(ClassName LIKE '%{0}%' ) AND SiteLanguage={1}", key, Website.GetLanguage()), "");
        dtArticleClass.Columns.Add("url");
        // The rename gives class names the title column name used by the single-page rows, so
        // ImportRow carries them across.
        dtArticleClass.Columns["ClassName"].ColumnName = "title";
        for (int i = 0; i < dtArticleClass.Rows.Count; i++)
        {
            DataRow dr = dtArticleClass.Rows[i];
            dr.BeginEdit();
            if (urlRewriter)
            {
                dr["url"] = string.Format(@"{0}-1_{1}.{2}", dr["FileName"].ToString(), Website.GetLanguage(), Website.HTMLExtension());
            }
            else
            {
                dr["url"] = string.Format(@"Article.aspx?FileName={0}&Language={1}", dr["FileName"].ToString(), Website.GetLanguage());
            }
            dr.EndEdit();
            // ImportRow copies the row into dt by matching column names; values in columns dt does
            // not have are not carried over.
            dt.ImportRow(dr);
        }
        //信息搜索
        DataTable dtArticle = db.DataTable("FileName,ArticleId,Title,ClassName", "articleList", string.Format("(Title LIKE '%{0}%' OR ArticleContent LIKE '%{0}%') AND SiteLanguage={1}", key, Website.GetLanguage()), "");
        dtArticle.Columns.Add("url");
        for (int i = 0; i < dtArticle.Rows.Count; i++)
        {
            DataRow dr = dtArticle.Rows[i];
            dr.BeginEdit();
            if (urlRewriter)
            {
                // Format items put the id before the language. For example, FileName news,
                // ArticleId 42 and language 0 give news-D1_42_0.html.
                dr["url"] = string.Format(@"{0}-D1_{2}_{1}.{3}", dr["FileName"].ToString(), Website.GetLanguage(), dr["ArticleId"].ToString(), Website.HTMLExtension());
            }
            else
            {
                dr["url"] = string.Format(@"ArticleDetail.aspx?FileName={0}&Language={1}&Id={2}", dr["FileName"].ToString(), Website.GetLanguage(), dr["ArticleId"].ToString());
            }
            dr.EndEdit();
            dt.ImportRow(dr);
        }
        //搜索图片类别
        DataTable dtPicClass = db.DataTable("ClassName,FileName", "picClass", string.Format("(ClassName LIKE '%{0}%' ) AND SiteLanguage={1}", key, Website.GetLanguage()), "");
        dtPicClass.Columns.Add("url");
        // Same rename as for article classes, so picture class names land in the title column.
        dtPicClass.Columns["ClassName"].ColumnName = "title";
        for (int i = 0; i < dtPicClass.Rows.Count; i++)
        {
            DataRow dr = dtPicClass.Rows[i];
            dr.BeginEdit();
            if (urlRewriter)
            {
                dr["url"] = string.Format(@"{0}-2_{1}.{2}", dr["FileName"].ToString(), Website.GetLanguage(), Website.HTMLExtension());
            }
            else
            {
                dr["url"] = string.Format(@"pic.aspx?FileName={0}&Language={1}", dr["FileName"].ToString(), Website.GetLanguage());
            }
            dr.EndEdit();
            dt.ImportRow(dr);
        }
        //图片搜索
        DataTable dtPic = db.DataTable("FileName,picId,Title,ClassName", "picList", string.Format("(Title LIKE '%{0}%' OR picContent LIKE '%{0}%'OR PicShortContent LIKE '%{0}%') AND SiteLanguage={1}", key, Website.GetLanguage()), "");
        dtPic.Columns.Add("url");
        for (int i = 0; i < dtPic.Rows.Count; i++)
        {
            DataRow dr = dtPic.Rows[i];
            dr.BeginEdit();
            if (urlRewriter)
            {
                // For example, FileName gallery, picId 5 and language 0 give gallery-D2_5_0.html.
                dr["url"] = string.Format(@"{0}-D2_{2}_{1}.{3}", dr["FileName"].ToString(), Website.GetLanguage(), dr["picId"].ToString(), Website.HTMLExtension());
            }
            else
            {
                dr["url"] = string.Format(@"picDetail.aspx?FileName={0}&Language={1}&Id={2}", dr["FileName"].ToString(), Website.GetLanguage(), dr["picId"].ToString());
            }
            dr.EndEdit();
            dt.ImportRow(dr);
        }
        //搜索商品类别
        DataTable dtProductClass = db.DataTable("ClassName,FileName", "productClass", string.Format("(ClassName LIKE '%{0}%' ) AND SiteLanguage={1}", key, Website.GetLanguage()), "");
        dtProductClass.Columns.Add("url");
        dtProductClass.Columns["ClassName"].ColumnName = "title";
        for (int i = 0; i < dtProductClass.Rows.Count; i++)
        {
            DataRow dr = dtProductClass.Rows[i];
            dr.BeginEdit();
            if (urlRewriter)
            {
                dr["url"] = string.Format(@"{0}-3_{1}.{2}", dr["FileName"].ToString(), Website.GetLanguage(), Website.HTMLExtension());
            }
            else
            {
                dr["url"] = string.Format(@"product.aspx?FileName={0}&Language={1}", dr["FileName"].ToString(), Website.GetLanguage());
            }
            dr.EndEdit();
            dt.ImportRow(dr);
        }
        //商品搜索
        DataTable dtProduct = db.DataTable("FileName,productId,ProductName,ClassName", "productList", string.Format("(ProductName LIKE '%{0}%' OR productContent LIKE '%{0}%'OR productShortContent LIKE '%{0}%') AND SiteLanguage={1}", key, Website.GetLanguage()), "");
        dtProduct.Columns.Add("url");
        // Product names are renamed to title so they show in the same column as the other hits.
        dtProduct.Columns["ProductName"].ColumnName = "title";
        for (int i = 0; i < dtProduct.Rows.Count; i++)
        {
            DataRow dr = dtProduct.Rows[i];
            dr.BeginEdit();
            if (urlRewriter)
            {
                dr["url"] = string.Format(@"{0}-D3_{2}_{1}.{3}", dr["FileName"].ToString(), Website.GetLanguage(), dr["productId"].ToString(), Website.HTMLExtension());
            }
            else
            {
                dr["url"] = string.Format(@"productDetail.aspx?FileName={0}&Language={1}&Id={2}", dr["FileName"].ToString(), Website.GetLanguage(), dr["productId"].ToString());
            }
            dr.EndEdit();
            dt.ImportRow(dr);
        }
        // The count covers all seven sources after merging, so the pager pages over the combined
        // list.
        this.SearchListPager.RecordCount = dt.Rows.Count;
        // Clone copies only the columns, giving an empty table with the merged schema for the
        // current page.
        DataTable dtOut = dt.Clone();
        //拆分数据
        int rowCount = dt.Rows.Count;
        for (int i = 0; i < rowCount; i++)
        {
            // Keeps indexes from PageSize*(page-1) to PageSize*page-1; with PageSize 10 and page
            // 2, rows 10 to 19 are copied.
            if (i > SearchListPager.PageSize * (SearchListPager.CurrentPageIndex - 1) - 1 && i < SearchListPager.PageSize * SearchListPager.CurrentPageIndex)
            {
                dtOut.ImportRow(dt.Rows[i]);
            }
        }
        this.SearchList.DataSource = dtOut;
        this.SearchList.DataBind();
        // The connection stays open through all seven queries and the paging, and closes only
        // after the repeater is bound.
        db.Close();
    }

    /// <summary>
    /// Rebinds with the index that the PageChanging handler stored just before.
    /// </summary>
    protected void ArticleListPager_PageChanged(object src, EventArgs e)
    {
        Bind();
    }
    /// <summary>
    /// Stores the requested page so the following Bind copies that page's rows.
    /// </summary>
    protected void ArticleListPager_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        this.SearchListPager.CurrentPageIndex = e.NewPageIndex;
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
    /// Page_Load replaces this default with ArticleDateTimeFormat when reading the config succeeds.
    /// </summary>
    protected string dateTimeFormat = "yyyy/MM/dd";
    #endregion

}
