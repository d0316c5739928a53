/*
 * Shows a single notice selected by the Id query value and the site language. Page_PreInit tries a
 * notice-specific master, then a shared notice master, then the culture's Page.master, and finally
 * the default folder's. Page_Load then fills the title, body and a two-step breadcrumb from the
 * notice table.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Web;
using PelsaVio.Data;

public partial class NoticeDatail : System.Web.UI.Page
{
    #region PageInit（页面初始化）
    //自定义页面样式（主题）
    protected override void InitializeCulture()
    {
        UICulture = Website.GetUICulture();
    }

    //自定义Master页面（母板页）
    //Master页面的默认解析顺序：
    //NoticeDatail_{ID}_{Language}.master → NoticeDatail.master → Page.master
    //在母板页中需要定义ContentPlaceHolderid="DetailContent"
    private void Page_PreInit(object sender, EventArgs e)
    {
        string Id = Request.QueryString["Id"].Trim();
        string Language = Website.GetLanguage();

        //第一级母板页
        string TempPath = string.Format("~/Master/{0}", Website.GetUICulture());
        // Example: Id=15 with language 2 first tries ~/Master/{culture}/NoticeDatail_15_2.master.
        string PageMasterFile = string.Format("{0}/NoticeDatail_{1}_{2}.master", TempPath, Id, Language);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //第二级母板页
        PageMasterFile = string.Format("{0}/NoticeDatail.master", TempPath);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //第三级母板页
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

    #region PageLoad（页面加载）
    protected void Page_Load(object sender, EventArgs e)
    {
        // There is no IsPostBack check, so the notice is reloaded on every request.
        Bind();
    }

    protected void Bind()
    {
        string Id = Request.QueryString["Id"].Trim();
        bool QueryStringValid = true;
        // Id must be one to ten digits because it goes straight into the SQL filter; anything else
        // leaves the page empty.
        QueryStringValid = Strings.RegexValid(Id, "^[0-9]{1,10}$");
        if (QueryStringValid == true) //验证通过
        {
            DbFactory df = new DbFactory();
            IDb dc = df.DriverDb();
            dc.Open();
            try
            {
                // Takes the first notice row for this id in the current language; a notice stored
                // under another language is not found.
                DataRow dr = dc.TopRow("NoticeContent,Title,AddTime", "notice", string.Format("NoticeId={0}  AND SiteLanguage={1}", Id, Website.GetLanguage()), "");
                if (dr != null)
                {
                    this.Page.Title = string.Format("{0} - {1}", (string)dr["Title"], Website.GetHtmlValue("WebsiteTitle"));
                    // The side heading and the breadcrumb's last step share the NoticeText
                    // resource.
                    SideMenuTitle.Text = GetGlobalResourceObject("WebResourcesGlobal", "NoticeText").ToString ();
                    NoticeTitle.Text = (string)dr["Title"];
                    NoticeContent.Text = (string)dr["NoticeContent"];

                    string ChannelHomeURL;
                    if (Website.IsURLRewriter() == true)
                    {
                        ChannelHomeURL = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                    }
                    else
                    {
                        ChannelHomeURL = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
                    }
                    // The breadcrumb is the home link, a separator, then the NoticeText label.
                    SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;{2}", ChannelHomeURL, GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), GetGlobalResourceObject("WebResourcesGlobal", "NoticeText").ToString ());
                }
            }
            finally
            {
                // Closes the connection even if one of the row casts throws.
                dc.Close();
            }
        }
    }
    #endregion
}
