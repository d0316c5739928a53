/*
 * Edits per-language display settings such as page sizes, row and column counts, image sizes,
 * title lengths, date formats and the money unit, kept in App_Data/MenuConfig.xml. Bind finds the
 * MenuConfig node whose Language child equals the current site language and copies each field into
 * its text box; with no such node the boxes keep their markup defaults. Save_Click gathers the
 * same fields plus Language as name/value pairs and either creates a MenuConfig node under Doc or
 * changes the existing one, found by the same XPath Bind uses.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Data.Xml;
using PelsaVio.Web;

public partial class manage_MenuConfig : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden on every request so a message from an earlier postback does not stay on screen.
        Msg.Visible = false;
        if (!ManagerLogin.ValidateRole("C_MenuConfig.aspx"))
        {
            // Only disables the button; Save_Click checks the same key again before writing.
            Save.Enabled = false;
        }
        
        if (!IsPostBack)
        {
            Bind();
        }
    }
    protected void Bind()
    {
        #region 读取全局配置文件

        string SiteLanguage = ManageSiteInfo.SiteLanguage();
        // MapPath turns the app-relative path into a file path on the server.
        string FilePath = Server.MapPath("~/App_Data/MenuConfig.xml");

        XmlProvider XmlDb = new XmlProvider(FilePath);

        // For site language 1 the query is descendant::MenuConfig[Language='1']; the node's child
        // elements become the row's columns, and a null result means no settings have been saved
        // yet for this language.
        DataRow GlobalConfig = XmlDb.ReadNode(string.Format("descendant::MenuConfig[Language='{0}']", SiteLanguage));
        if (GlobalConfig != null)
        {
            // Values are copied as plain text; nothing is parsed on load or on save, so whatever
            // is stored comes back unchanged.
            ArticlePageSize.Text = GlobalConfig["ArticlePageSize"].ToString();
            ArticleDateTimeFormat.Text = GlobalConfig["ArticleDateTimeFormat"].ToString();

            PicRowNum.Text = GlobalConfig["PicRowNum"].ToString();
            PicColumnsNum.Text = GlobalConfig["PicColumnsNum"].ToString();
            PicListWidth.Text = GlobalConfig["PicListWidth"].ToString();
            PicListHeight.Text = GlobalConfig["PicListHeight"].ToString();
            PicListTitleLength.Text = GlobalConfig["PicListTitleLength"].ToString();
            PicListShortContentLength.Text = GlobalConfig["PicListShortContentLength"].ToString();
            PicDetailWidth.Text = GlobalConfig["PicDetailWidth"].ToString();
            PicDetailHeight.Text = GlobalConfig["PicDetailHeight"].ToString();

            ProductRowNum.Text = GlobalConfig["ProductRowNum"].ToString();
            ProductColumnsNum.Text = GlobalConfig["ProductColumnsNum"].ToString();
            ProductListWidth.Text = GlobalConfig["ProductListWidth"].ToString();
            ProductListHeight.Text = GlobalConfig["ProductListHeight"].ToString();
            ProductListTitleLength.Text = GlobalConfig["ProductListTitleLength"].ToString();
            ProductListShortContentLength.Text = GlobalConfig["ProductListShortContentLength"].ToString();
            ProductDetailWidth.Text = GlobalConfig["ProductDetailWidth"].ToString();
            ProductDetailHeight.Text = GlobalConfig["ProductDetailHeight"].ToString();
            MoneyUnit.Text = GlobalConfig["MoneyUnit"].ToString();
            MessageRowNum.Text = GlobalConfig["MessageRowNum"].ToString();
            JobRowNum.Text = GlobalConfig["JobRowNum"].ToString();
            JobDateTimeFormat.Text = GlobalConfig["JobDateTimeFormat"].ToString();
        }

        #endregion
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        // Same key as Page_Load, checked here so the handler itself refuses the write.
        if (!ManagerLogin.ValidateRole("C_MenuConfig.aspx"))
        {
            Msg.CssClass = "errorMsg";
            Msg.Text = "您无此权限";
            Msg.Visible = true;
            return;
        }
        #region 更新全局配置文件

        string SiteLanguage = ManageSiteInfo.SiteLanguage();
        string FilePath = Server.MapPath("~/App_Data/MenuConfig.xml");

        XmlProvider XmlDb = new XmlProvider(FilePath);

        // Each pair is an element name and its value; Language is included so the node can be
        // found again by the XPath used in Bind.
        string[,] ConfigData = { 
                                   {"Language",SiteLanguage},   { "ArticlePageSize", ArticlePageSize.Text },{ "ArticleDateTimeFormat", ArticleDateTimeFormat.Text },
                                   { "PicRowNum", PicRowNum.Text },{ "PicColumnsNum", PicColumnsNum.Text },{ "PicListWidth", PicListWidth.Text },
                                   { "PicListHeight", PicListHeight.Text },{ "PicListTitleLength", PicListTitleLength.Text },{ "PicListShortContentLength", PicListShortContentLength.Text },
                                   { "PicDetailWidth", PicDetailWidth.Text }, { "PicDetailHeight", PicDetailHeight.Text }, { "ProductRowNum", ProductRowNum.Text },
                                   { "ProductColumnsNum", ProductColumnsNum.Text }, { "ProductListWidth", ProductListWidth.Text }, { "ProductListHeight", ProductListHeight.Text },
                                   { "ProductListTitleLength", ProductListTitleLength.Text }, { "ProductListShortContentLength", ProductListShortContentLength.Text },
                                   { "ProductDetailWidth", ProductDetailWidth.Text }, { "ProductDetailHeight", ProductDetailHeight.Text }, {"MoneyUnit",MoneyUnit.Text},
                                   {"MessageRowNum",MessageRowNum.Text},{"JobRowNum",JobRowNum.Text},{"JobDateTimeFormat",JobDateTimeFormat.Text}
                               };

        // The first save for a language creates the node; later saves change it in place.
        if (!XmlDb.ValidateNode(string.Format("descendant::MenuConfig[Language='{0}']", SiteLanguage)))
        {
            XmlDb.CreateNode("Doc", "MenuConfig", ConfigData);
        }
        else
        {
            XmlDb.ChangeNode(string.Format("descendant::MenuConfig[Language='{0}']", SiteLanguage), ConfigData);
        }

        // Unlike the other pages no UpdatePanel is refreshed here, so the message appears with the
        // normal page postback.
        Msg.Text = "栏目配置更新成功！";
        Msg.Visible = true;

        #endregion
    }
}
