/*
 * Shows one picture, chosen by the FileName and Id query values and the site language. The page
 * has the picture's title, text and large image, plus a side menu of the picture classes under the
 * same menu. Page_PreInit picks the most specific master file that exists, and Page_Load reads the
 * display size from menu config and calls Bind on every request. Bind fills the controls from
 * picList and picClass inside a try/finally that closes the connection.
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

public partial class PicDetail : System.Web.UI.Page {

    /// <summary>
    /// Display size for the large image; Page_Load replaces these from config before Bind copies
    /// them onto BigImage.
    /// </summary>
    protected int _width = 100;
    protected int _height = 100;

    protected override void InitializeCulture() {
        UICulture = Website.GetUICulture();
    }

    /// <summary>
    /// Goes from this picture, to this class, to the class list. For FileName "photos", Id "7" and
    /// language "1" it tries photos-D2_7_1.master, photos-D2_1.master and photos-2_1.master, then
    /// PicDetail.master and Page.master in the culture folder, and last the default Page.master.
    /// </summary>
    private void Page_PreInit(object sender, System.EventArgs e) {
        string fileName = Request.QueryString["FileName"].Trim();
        string language=Website.GetLanguage();
        string id=Request.QueryString["Id"].Trim();

        string masterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        string masterFile = string.Format("{0}/{1}-D2_{2}_{3}.master", masterPath, fileName, id, language);
        if (FSO.FileValid(Server.MapPath(masterFile))) {
            this.MasterPageFile = masterFile;
            return;
        }

        masterFile = string.Format("{0}/{1}-D2_{2}.master", masterPath, fileName, language);
        if (FSO.FileValid(Server.MapPath(masterFile))) {
            this.MasterPageFile = masterFile;
            return;
        }

        masterFile = string.Format("{0}/{1}-2_{2}.master", masterPath, fileName, language);
        if (FSO.FileValid(Server.MapPath(masterFile))) {
            this.MasterPageFile = masterFile;
            return;
        }

        masterFile = string.Format("{0}/PicDetail.master", masterPath);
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
        // Width is read first. If that read fails, neither value changes; if only the height read
        // fails, the new width is kept with a height of 100.
        try {
            _width = Convert.ToInt32(Website.GetMenuConfigHtmlValue("PicDetailWidth"));
            _height = Convert.ToInt32(Website.GetMenuConfigHtmlValue("PicDetailHeight"));
        } catch { }

        Bind();
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    protected void Bind() {
        string FileName = Request.QueryString["FileName"].Trim();
        string Id=Request.QueryString["Id"].Trim();
        // FileName is limited to lowercase letters, digits and underscores up to 30 characters,
        // and Id to at most ten digits. If either check fails, nothing is queried or shown.
        if (Strings.RegexValid(FileName, "^[a-z0-9_]{0,30}$") && Strings.RegexValid(Id, "^[0-9]{0,10}$")) {
            DbFactory dbFactory = new DbFactory();
            IDb db = dbFactory.DriverDb();
            db.Open();
            try {
                //取得图片信息
                DataRow rowPic = db.TopRow("MenuId,ClassName,PicClassId,Title,PicContent,PicPathBig,AddTime,PicShortContent", "picList", "FileName='" + FileName + "' AND PicId=" + Id + "  AND SiteLanguage=" + Website.GetLanguage(), "");
                if (rowPic != null) {
                    string dateTimeFormat = Website.GetMenuConfigHtmlValue("PicDateTimeFormat");

                    // Title order is picture title, class name, site title, for example Sunset -
                    // Landscapes - My Site.
                    this.Page.Title = string.Format("{2} - {0} - {1}", (string)rowPic["ClassName"],Website.GetHtmlValue("WebsiteTitle"), (string)rowPic["Title"]);

                    PicTitle.Text = (string)rowPic["Title"];
                    PicContent.Text = (string)rowPic["PicContent"];
                    BigImage.ImageUrl = (string)rowPic["PicPathBig"];
                    BigImage.Width = _width;
                    BigImage.Height = _height;

                    DataTable PicClassDataTable = db.DataTable("ClassName,FileName,ParentId,PicClassId", "picClass", "MenuId=" + (string)rowPic["MenuId"], "OrderId ASC");

                    PageSideMenu.MenuAttributer = "pic";
                    PageSideMenu.DataSource = PicClassDataTable;
                    PageSideMenu.DataBind();

                    //当前位置
                    string url;
                    if (Website.IsURLRewriter()) {
                        url = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                    } else {
                        url = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
                    }
                    // The breadcrumb is the home link, then the class path PopulateSiteMapPath
                    // builds from the class table for this picture's class, then a > sign and the
                    // resource text for the content level.
                    SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>{2}&gt;{3}", url, this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), Function.PopulateSiteMapPath(PicClassDataTable, "ClassName", "PicClassId", "ParentId", (string)rowPic["PicClassId"], "FileName", "2"), this.GetGlobalResourceObject("WebResourcesGlobal", "SiteMapPathContentText").ToString());

                    PlealseLogin.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();
                    DataRow rowMenu = db.TopRow("Encrypt", "menu", "MenuId=" + (string)rowPic["MenuId"], "");
                    // The key uses the picture's class rather than its menu: class 4 gives 2_4_b,
                    // which is checked against the menu row's Encrypt value.
                    string definition = string.Format("2_{0}_b", (string)rowPic["PicClassId"]);
                    if (MemberLogin.RoleValidate((string)rowMenu["Encrypt"], definition)) {
                        NoLoginPanel.Visible = true;
                        LoginPanel.Visible = false;
                    }
                }

            } finally {
                db.Close();
            }
        }
    }
}
