/*
 * Renders one article page. Page_PreInit picks a master page from the query string and the
 * culture. Page_Load then calls Bind, which reads the article row and fills the title, author,
 * date and body controls. Bind also binds the side menu to the article's class tree and builds the
 * breadcrumb. PreInit and Bind read the same FileName and Id query values, so the master page and
 * the content come from one request. Bind opens one database connection and closes it in a finally
 * block, and it fills nothing when validation fails or no row matches.
 */
#pragma warning disable 1591

namespace ASP {
    using System;
    using System.Data;
    
    
    /// <summary>
    /// ArticleDetail 的类
    /// </summary>
    public class ArticleDetail : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// PageSideMenu 控件。
        /// </summary>
        protected global::PelsaVio.Control.SideMenu PageSideMenu;
        
        /// <summary>
        /// SiteMapPath 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal SiteMapPath;
        
        /// <summary>
        /// PlealseLogin 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label PlealseLogin;
        
        /// <summary>
        /// MemberLogin1 控件。
        /// </summary>
        protected global::PelsaVio.Control.MemberLogin MemberLogin1;
        
        /// <summary>
        /// NoLoginPanel 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel NoLoginPanel;
        
        /// <summary>
        /// ArticleTitle 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ArticleTitle;
        
        /// <summary>
        /// Author 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Author;
        
        /// <summary>
        /// AddTime 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label AddTime;
        
        /// <summary>
        /// ArticleContent 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ArticleContent;
        
        /// <summary>
        /// LoginPanel 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel LoginPanel;
        
        /// <summary>
        /// Profile 属性。
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance 属性。
        /// </summary>
        protected new ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// This runs before the page's controls are built, so the UI culture set here decides which
        /// resource files the later GetGlobalResourceObject calls read.
        /// </summary>
        protected override void InitializeCulture() {
            UICulture = global::PelsaVio.Web.Website.GetUICulture();
        }
        
        /// <summary>
        /// The master page can only be set during PreInit. This method tries the most specific file
        /// first and falls back step by step. Example: FileName "news", Id "12", language "2" and
        /// culture folder "zh-CN" give these candidates in that folder, in order:
        /// news-D1_12_2.master, news-D1_2.master, news-1_2.master, ArticleDetail.master and
        /// Page.master. After those it uses the Default folder's Page.master.
        /// </summary>
        private void Page_PreInit(object sender, EventArgs e) {
            // A missing query value becomes an empty string. An absent FileName therefore gives
            // candidate names such as "-D1_12_2.master" instead of an exception.
            string fileName = (Request.QueryString["FileName"] ?? "").Trim();
            string language = global::PelsaVio.Web.Website.GetLanguage();
            string id = (Request.QueryString["Id"] ?? "").Trim();
            string masterFolder = string.Format("~/Master/{0}", global::PelsaVio.Web.Website.GetUICulture());
            string masterFile = string.Format("{0}/{1}-D1_{2}_{3}.master", masterFolder, fileName, id, language);
            if (global::PelsaVio.Web.FSO.FileValid(Server.MapPath(masterFile))) {
                MasterPageFile = masterFile;
                return;
            }
            masterFile = string.Format("{0}/{1}-D1_{2}.master", masterFolder, fileName, language);
            if (global::PelsaVio.Web.FSO.FileValid(Server.MapPath(masterFile))) {
                MasterPageFile = masterFile;
                return;
            }
            masterFile = string.Format("{0}/{1}-1_{2}.master", masterFolder, fileName, language);
            if (global::PelsaVio.Web.FSO.FileValid(Server.MapPath(masterFile))) {
                MasterPageFile = masterFile;
                return;
            }
            masterFile = string.Format("{0}/ArticleDetail.master", masterFolder);
            if (global::PelsaVio.Web.FSO.FileValid(Server.MapPath(masterFile))) {
                MasterPageFile = masterFile;
                return;
            }
            masterFile = string.Format("{0}/Page.master", masterFolder);
            if (global::PelsaVio.Web.FSO.FileValid(Server.MapPath(masterFile))) {
                MasterPageFile = masterFile;
                return;
            }
            // The last fallback is assigned without an existence check.
            MasterPageFile = "~/Master/Default/Page.master";
        }
        
        protected void Page_Load(object sender, EventArgs e) {
            MaintainScrollPositionOnPostBack = true;
            Bind();
        }
        
        protected void Bind() {
            string fileName = (Request.QueryString["FileName"] ?? "").Trim();
            string id = (Request.QueryString["Id"] ?? "").Trim();
            // Both values are later formatted into the filter text, and these patterns limit what
            // reaches it. fileName may be empty or up to 30 lowercase letters, digits or
            // underscores, and id must be 1 to 10 digits. An empty or non-numeric Id therefore
            // skips all binding.
            bool valid = global::PelsaVio.Web.Strings.RegexValid(fileName, "^[a-z0-9_]{0,30}$") && global::PelsaVio.Web.Strings.RegexValid(id, "^[0-9]{1,10}$");
            if (valid) {
                global::PelsaVio.Data.DbFactory factory = new global::PelsaVio.Data.DbFactory();
                global::PelsaVio.Data.IDb db = factory.DriverDb();
                db.Open();
                try {
                    DataRow article = db.TopRow("MenuId,ClassName,ArticleClassId,Title,ArticleContent,Author,AddTime", "articleList", string.Format("FileName='{0}' AND ArticleId={1}  AND SiteLanguage={2}", fileName, id, global::PelsaVio.Web.Website.GetLanguage()), "");
                    // A null row leaves every control at its markup default and skips the side
                    // menu, breadcrumb and panel logic.
                    if (article != null) {
                        string dateTimeFormat = global::PelsaVio.Web.Website.GetMenuConfigHtmlValue("ArticleDateTimeFormat");
                        // The title becomes "article title - class name - site title", because the
                        // format indexes reorder the arguments.
                        this.Page.Title = string.Format("{2} - {0} - {1}", (string)article["ClassName"], global::PelsaVio.Web.Website.GetHtmlValue("WebsiteTitle"), (string)article["Title"]);
                        ArticleTitle.Text = (string)article["Title"];
                        Author.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "ArticleAuthorText").ToString() + (string)article["Author"];
                        // AddTime is read as a string and then parsed. A value that
                        // Convert.ToDateTime can't parse throws here, and the finally block still
                        // closes the connection.
                        AddTime.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "ArticleAddTimeText").ToString() + Convert.ToDateTime((string)article["AddTime"]).ToString(dateTimeFormat);
                        ArticleContent.Text = (string)article["ArticleContent"];
                        // The class list for the article's menu is loaded once, ordered by
                        // OrderId. The side menu and the breadcrumb builder below both use it.
                        DataTable classTable = db.DataTable("ClassName,FileName,ParentId,ArticleClassId", "articleClass", string.Format("MenuId={0}", (string)article["MenuId"]), "OrderId ASC");
                        PageSideMenu.MenuAttributer = "article";
                        PageSideMenu.DataSource = classTable;
                        PageSideMenu.DataBind();
                        string homeUrl;
                        // The home link depends on URL rewriting. With language "2" it is
                        // index_2.<HTMLExtension> when rewriting is on and Index.aspx?Language=2
                        // when it is off.
                        if (global::PelsaVio.Web.Website.IsURLRewriter()) {
                            homeUrl = string.Format("index_{0}.{1}", global::PelsaVio.Web.Website.GetLanguage(), global::PelsaVio.Web.Website.HTMLExtension());
                        } else {
                            homeUrl = string.Format("Index.aspx?Language={0}", global::PelsaVio.Web.Website.GetLanguage());
                        }
                        // The breadcrumb is the home link, then the class path built up to the
                        // article's class, then "&gt;" and the localized content label.
                        SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>{2}&gt;{3}",
                            homeUrl,
                            this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"),
                            global::PelsaVio.Web.Function.PopulateSiteMapPath(classTable, "ClassName", "ArticleClassId", "ParentId", (string)article["ArticleClassId"], "FileName", "1"),
                            this.GetGlobalResourceObject("WebResourcesGlobal", "SiteMapPathContentText").ToString());
                        PlealseLogin.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();
                        // The role string is built from the article's class id, so class 5 gives
                        // "1_5_b". When RoleValidate accepts it with the menu's Encrypt value,
                        // NoLoginPanel is shown and LoginPanel hidden. Otherwise both panels keep
                        // their markup visibility.
                        DataRow menu = db.TopRow("Encrypt", "menu", string.Format("MenuId={0}", (string)article["MenuId"]), "");
                        string role = string.Format("1_{0}_b", (string)article["ArticleClassId"]);
                        if (global::PelsaVio.Web.MemberLogin.RoleValidate((string)menu["Encrypt"], role)) {
                            NoLoginPanel.Visible = true;
                            LoginPanel.Visible = false;
                        }
                    }
                } finally {
                    // This runs even when a cast or parse above throws, so the connection is
                    // closed on every path that opened it.
                    db.Close();
                }
            }
        }
    }
}

#pragma warning restore 1591
