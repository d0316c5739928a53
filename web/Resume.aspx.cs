/*
 * Lets a visitor submit a resume for one job posting, chosen by the FileName and Id query values.
 * Page_PreInit picks a master page with the same five-step probe as the job detail page. Page_Load
 * calls Bind on every request to fill the titles, breadcrumb, login panels and resume template,
 * then restores the posted name and resume text on postbacks. ResumeSave_Click looks the posting
 * up again and inserts a Resume row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Web;
using PelsaVio.Data;


public partial class Resume : System.Web.UI.Page
{
    #region PageInit（页面初始化）
    //自定义页面样式（主题）
    protected override void InitializeCulture()
    {
        UICulture = Website.GetUICulture();
    }

    //自定义Master页面（母板页）
    //Master页面的默认解析顺序：
    //{MenuFileName}-D5_{ID}_{Language}.master → {MenuFileName}-D5_{Language}.master → {MenuFileName}-5_{Language}.master → JobDetail.master → Page.master
    //在母板页中需要定义ContentPlaceHolderid="DetailContent"
    private void Page_PreInit(object sender, EventArgs e)
    {
        string MenuFileName = Request.QueryString["FileName"].Trim(); //菜单项文件名
        string Language = Website.GetLanguage();
        string ID = Request.QueryString["Id"].Trim();

        //第一级母板页
        string TempPath = string.Format("~/Master/{0}", Website.GetUICulture());
        // Example: FileName=jobs, Id=7 and language 2 first try
        // ~/Master/{culture}/jobs-D5_7_2.master, then jobs-D5_2, jobs-5_2, JobDetail and
        // Page.master.
        string PageMasterFile = string.Format("{0}/{1}-D5_{2}_{3}.master", TempPath, MenuFileName, ID, Language);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //第二级母板页
        PageMasterFile = string.Format("{0}/{1}-D5_{2}.master", TempPath, MenuFileName, Language);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //第三级母板页
        PageMasterFile = string.Format("{0}/{1}-5_{2}.master", TempPath, MenuFileName, Language);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //第四级母板页
        PageMasterFile = string.Format("{0}/JobDetail.master", TempPath);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //第五级母板页
        PageMasterFile = string.Format("{0}/Page.master", TempPath);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //缺省母板页
        MasterPageFile = "~/Master/Default/Page.master";
    }
    #endregion


    protected void Page_Load(object sender, EventArgs e)
    {
        MaintainScrollPositionOnPostBack = true;
        // Reads the posted values before Bind, because Bind overwrites ResumeContent.Value with
        // the stored template. Without this, a submitted resume would be replaced by the template
        // before ResumeSave_Click reads it.
        string fName = FullName.Text;
        string fResumeContent = ResumeContent.Value;
        Bind();

        // On first load the template stays; on postback the user's name and text are put back.
        if (IsPostBack == true)
        {
            FullName.Text = fName;
            ResumeContent.Value = fResumeContent;
        }
    }
    protected void Bind()
    {
        string MenuFileName = Request.QueryString["FileName"].Trim(); //菜单项文件名
        string Id = Request.QueryString["Id"].Trim();

        bool QueryStringValid = true;
        // Same rules as the job detail page, except that Id may be zero to ten digits.
        QueryStringValid = Strings.RegexValid(MenuFileName, "^[a-z0-9_]{0,30}$") && Strings.RegexValid(Id, "^[0-9]{0,10}$");
        if (QueryStringValid == true) //验证通过
        {
            DbFactory df = new DbFactory();
            IDb dc = df.DriverDb();
            dc.Open();
            // Reads the posting and its resume template; a missing row leaves the form at its
            // markup defaults.
            DataRow dr = dc.TopRow("MenuId,MenuName,Title,ResumeContentTemplate", "jobList", string.Format("FileName='{0}' AND JobId={1}  AND SiteLanguage={2}", MenuFileName, Id, Website.GetLanguage()), "");
            if (dr != null)
            {
                string MenuName = (string)dr["MenuName"];
                string Title = (string)dr["Title"];
                string MenuId = (string)dr["MenuId"];

                string DateTimeFormat = Website.GetMenuConfigHtmlValue("JobDateTimeFormat");
                this.Page.Title = string.Format("{2} - {0} - {1}", MenuName, Website.GetHtmlValue("WebsiteTitle"), Title);
                // JobTitle is refilled on each request, and ResumeSave_Click stores this label's
                // text as the job title.
                JobTitle.Text = Title;
                // The local resource text is a format string whose {0} receives the job title.
                ResumeClew.Text = string.Format(GetLocalResourceObject("ResumeClew.Text").ToString(), Title);
                // Prefills the editor with the posting's template; Page_Load replaces it again on
                // postback.
                ResumeContent.Value = (string)dr["ResumeContentTemplate"];
                SideMenuTitle.Text = MenuName;

                string ChannelHomeURL;
                string BackURL;
                if (Website.IsURLRewriter() == true)
                {
                    ChannelHomeURL = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                    // The back link targets the job list, e.g. jobs-5_2.{ext} when rewriting is
                    // on, or Job.aspx?FileName=jobs&Language=2 otherwise.
                    BackURL = string.Format("{0}-5_{1}.{2}", MenuFileName, Website.GetLanguage(), Website.HTMLExtension());
                }
                else
                {
                    ChannelHomeURL = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
                    BackURL = string.Format("Job.aspx?FileName={0}&Language={1}", MenuFileName, Website.GetLanguage());
                }
                SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;<a href=\"{2}\" >{4}</a>&gt;{3}", ChannelHomeURL, GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), BackURL, GetGlobalResourceObject("WebResourcesGlobal", "SiteMapPathContentText").ToString(), MenuName);

                PlealseLogin.Text = HttpContext.GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();
                DataRow drMenu = dc.TopRow("Encrypt", "menu", string.Format("MenuId={0}", MenuId), "");
                //以下是主要模块(公告模块,会员管理模块,招聘模块,留言模块,友情链接模块,广告模块,投票模块)独自对最高转向界面(公告模块Index会员管理模块Login.aspx招聘模块Job.aspx留言模块view.aspx留言模块Profile.aspx友情链接模块View.html广告模块Index.aspx)进行的权限设置。
                string AppenRole = string.Format("5_{0}_b", MenuId);
                // The role string is 5_{MenuId}_b, e.g. 5_3_b. When RoleValidate accepts it for
                // the menu's Encrypt value, the no-login panel replaces the login panel.
                if (MemberLogin.RoleValidate((string)drMenu["Encrypt"], AppenRole) == true)
                {
                    NoLoginPanel.Visible = true;
                    LoginPanel.Visible = false;
                }
            }
            // Closes the connection opened at the top of Bind.
            dc.Close();
        }
    }


    protected void ResumeSave_Click(object sender, EventArgs e)
    {
        // IsValid reflects the page's validators, so nothing is saved unless all of them pass.
        if (IsValid == true)
        {
            string MenuFileName = Request.QueryString["FileName"].Trim(); //菜单项文件名
            string Id = Request.QueryString["Id"].Trim();

            bool QueryStringValid = true;
            QueryStringValid = Strings.RegexValid(MenuFileName, "^[a-z0-9_]{0,30}$") && Strings.RegexValid(Id, "^[0-9]{0,10}$");
            if (QueryStringValid == true)//验证通过
            {
                DbFactory df = new DbFactory();
                IDb dc = df.DriverDb();
                dc.Open();
                // Looks the posting up again with the same filter to get its MenuId, which the
                // resume row stores.
                DataRow dr = dc.TopRow("MenuId,MenuName,Title", "jobList", string.Format("FileName='{0}' AND JobId={1}  AND SiteLanguage={2}", MenuFileName, Id, Website.GetLanguage()), "");
                if (dr != null)
                {
                    // Each row holds the column, value, type name and length. MenuId is cast from
                    // the row, JobTitle comes from the label Bind filled, and ResumeContent comes
                    // from the text Page_Load restored.
                    string[,] FieldSql = {  { "MenuId", (string)dr["MenuId"], "int","0" },
                                             { "JobTitle", JobTitle.Text, "NVarChar", "0" },
                                             { "ResumeContent", ResumeContent.Value,"NText","0" },
                                             { "FullName", FullName.Text, "NVarChar","0" },
                                             { "AddTime",DateTime.Now.ToString(), "DateTime","0" },
                                             { "SiteLanguage", Website.GetLanguage(),"int","0" }
        };
                    dc.Insert("Resume", FieldSql);
                }
                dc.Close();
                // Hides both login panels and shows the sent notice once the parameters pass
                // validation.
                NoLoginPanel.Visible = false;
                LoginPanel.Visible = false;
                ResumeSendPanel.Visible = true;
            }
        }
    }
}
