/*
 * Lists one column's job postings in pages, with the column chosen by the FileName query value and
 * the site language. Page_PreInit picks the most specific master file that exists, and Page_Load
 * configures JobListPager from resources and menu config. Bind finds the column in jobConfig,
 * counts and fetches jobs that have not yet ended, and fills the breadcrumb and the login panels.
 * PageChanging stores the new page index, and PageChanged then calls Bind.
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

public partial class Job : System.Web.UI.Page {

    protected string dateTimeFormat = "yyyy/MM/dd";
    protected string jobListTitle;

    protected override void InitializeCulture() {
        UICulture = Website.GetUICulture();
    }

    /// <summary>
    /// Takes the first master file that exists. With FileName "jobs" and language "1" it tries
    /// jobs-5_1.master, then Job.master, then Page.master in the culture folder, and last the
    /// default folder's Page.master.
    /// </summary>
    private void Page_PreInit(object sender, System.EventArgs e) {
        string fileName = Request.QueryString["FileName"].Trim();
        string language = Website.GetLanguage();

        string masterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        string masterFile = string.Format("{0}/{1}-5_{2}.master", masterPath, fileName, language);
        if (FSO.FileValid(Server.MapPath(masterFile))) {
            this.MasterPageFile = masterFile;
            return;
        }

        masterFile = string.Format("{0}/Job.master", masterPath);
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
        //获取当前页面要显示的栏目的名称ID值
        string FileName= Request.QueryString["FileName"].Trim();

        this.MaintainScrollPositionOnPostBack =true;

        // With rewriting on, the pager fills the %FileName% and %Language% tokens and puts the
        // page number in {0}, so page 3 with extension html links to ./jobs-5_1_3.html.
        JobListPager.EnableUrlRewriting = Website.IsURLRewriter();
        JobListPager.UrlRewritePattern = "./%FileName%-5_%Language%_{0}." + Website.HTMLExtension();

        // Bind overwrites this with the count from the database; this value stays only when Bind
        // does not run or finds no column row.
        JobListPager.RecordCount = 583640; //要显示的记录的总数
        JobListPager.PageIndexOutOfRangeErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "PageIndexOutOfRangeErrorMessage").ToString();//用户输入的页码超出了起始页和最后一页的指定范围
        JobListPager.InvalidPageIndexErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "InvalidPageIndexErrorMessage").ToString();//页码错误
        JobListPager.SubmitButtonText = this.GetGlobalResourceObject("WebResourcesGlobal", "PagerSubmitButtonText").ToString();

        // Both settings share one try. If JobRowNum is missing or not an integer, the pager keeps
        // its page size and the date format line is skipped too, which leaves yyyy/MM/dd.
        try {
            JobListPager.PageSize = Convert.ToInt32(Website.GetMenuConfigHtmlValue("JobRowNum"));
            dateTimeFormat = Website.GetMenuConfigHtmlValue("JobDateTimeFormat");
        } catch { }

        // Load runs before the pager's events. On a page change, this Bind uses the old index and
        // PageChanged binds again with the new one.
        if (IsPostBack) {
            Bind();
        }
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    protected void Bind() {
        string FileName = Request.QueryString["FileName"].Trim();
        // Only lowercase letters, digits and underscores, up to 30 characters, pass; an empty
        // value also passes. Anything else skips all database work and leaves the controls
        // unbound.
        bool vFileName = Strings.RegexValid(FileName, "^[a-z0-9_]{0,30}$");
        if (vFileName) {
            DbFactory dbFactory = new DbFactory();
            IDb db = dbFactory.DriverDb();
            db.Open();

            //取得栏目信息
            DataRow rowJobConfig = db.TopRow("MenuId,MenuName,JobConfigId", "jobConfig", "FileName='" + FileName + "' AND SiteLanguage=" + Website.GetLanguage() + " ", "");
            if (rowJobConfig != null) {
                string menuName = (string)rowJobConfig["MenuName"];
                string menuId = (string)rowJobConfig["MenuId"];

                this.Page.Title = string.Format("{0} - {1}", menuName, Website.GetHtmlValue("WebsiteTitle"));

                jobListTitle = menuName;
                SideMenuTitle.Text = menuName;

                string url;
                if (Website.IsURLRewriter()) {
                    url = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                } else {
                    url = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
                }
                SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;{2}", url, this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), menuName);

                // Only jobs whose EndTime is later than the server's current time are counted. The
                // same condition feeds both queries, so the pager's record count matches the rows
                // it pages through.
                string condition = "MenuId=" + menuId + " AND  EndTime>'" + DateTime.Now.ToString() + "'";
                JobListPager.RecordCount = db.Scalar("count(JobId)", "JobList", condition);

                DataTable JobTable = db.DataTablePageSplit("[FileName],[JobId],[Title],[StartTime],[EndTime]",
                    "JobList",
                    condition,
                    "EndTime DESC",
                    JobListPager.CurrentPageIndex.ToString(),
                    JobListPager.PageSize.ToString(),
                    "JobId"
                );
                JobList.DataSource = JobTable;
                JobList.DataBind();

                PlealseLogin.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();
                DataRow rowMenu = db.TopRow("Encrypt", "menu", "MenuId=" + menuId, "");
                // Permission key for this column: MenuId 12 gives 5_12_a, which is checked against
                // the menu row's Encrypt value.
                string definition = string.Format("5_{0}_a", menuId);
                // A true result shows NoLoginPanel and hides LoginPanel; otherwise both keep the
                // visibility set in markup.
                if (MemberLogin.RoleValidate((string)rowMenu["Encrypt"], definition)) {
                    NoLoginPanel.Visible = true;
                    LoginPanel.Visible = false;
                }
            }
            db.Close();
        }
    }

    protected void JobListPager_PageChanged(object src, EventArgs e) {
        Bind();
    }

    protected void JobListPager_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e) {
        JobListPager.CurrentPageIndex = e.NewPageIndex;
    }
}
