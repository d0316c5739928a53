/*
 * Shows one page of guestbook-style messages for the section picked by the FileName query value.
 * Page_PreInit picks a master page by probing files from the most to the least specific. Page_Load
 * sets up the pager. Bind, run on postback or on a pager page change, reads the section's config
 * row into myConfigDataRow, fills the repeater and sets titles, breadcrumb and login panels. The
 * repeater item handlers read that row and the bound controls, so Bind must set it before the
 * repeater data binding runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PelsaVio.Control;
using PelsaVio.Data;
using PelsaVio.Web;



public partial class MessageList : Page 
{
    /// <summary>
    /// Config row for the current section, set by Bind before the repeater binds;
    /// MessageListRepeater_ItemCreated reads its FieldNum value.
    /// </summary>
    protected DataRow myConfigDataRow;

    protected override void InitializeCulture()
    {
        UICulture = Website.GetUICulture();
    }

    void Page_PreInit(object sender, EventArgs e)
    {
        // A missing FileName becomes an empty string, so the path built below is still well
        // formed.
        string FileName = (Request.QueryString["FileName"] ?? "").Trim();

        string Language = Website.GetLanguage();
        string MasterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        // With FileName news, language 2 and culture folder en this probes
        // ~/Master/en/news-L4_2.master, then the section-wide MessageList.master, then
        // Page.master, and finally the default folder's Page.master without checking that it
        // exists.
        string FullMasterPath = string.Format("{0}/{1}-L4_{2}.master", MasterPath, FileName, Language);
        if (FSO.FileValid(Server.MapPath(FullMasterPath)))
        {
            this.MasterPageFile = FullMasterPath;
            return;
        }


        FullMasterPath = string.Format("{0}/MessageList.master", MasterPath);
        if (FSO.FileValid(Server.MapPath(FullMasterPath)))
        {
            this.MasterPageFile = FullMasterPath;
            return;
        }


         FullMasterPath = string.Format("{0}/Page.master", MasterPath);
         if (FSO.FileValid(Server.MapPath(FullMasterPath)))
         {
             this.MasterPageFile = FullMasterPath;
             return;
         }

        this.MasterPageFile = "~/Master/Default/Page.master";
    }


    protected void Page_Load(object sender, EventArgs e)
    {
       
        MaintainScrollPositionOnPostBack = true;

        MessageListPager.EnableUrlRewriting = Website.IsURLRewriter();
        // The "{0}" slot is filled with the page number.
        MessageListPager.UrlRewritePattern = "./%FileName%-L4_%Language%_{0}." + Website.HTMLExtension();

       
        // Any count set here is replaced by Bind with the real count of matching messages before
        // the list is shown.
        MessageListPager.RecordCount = 583640;

        MessageListPager.PageIndexOutOfRangeErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "PageIndexOutOfRangeErrorMessage").ToString();


        MessageListPager.InvalidPageIndexErrorMessage =this.GetGlobalResourceObject("WebResourcesGlobal", "InvalidPageIndexErrorMessage").ToString();

        MessageListPager.SubmitButtonText =this.GetGlobalResourceObject("WebResourcesGlobal", "PagerSubmitButtonText").ToString();

        // If the configured row count is missing or not an integer, the empty catch leaves the
        // pager's own page size in place.
        try
        {
            MessageListPager.PageSize = Convert.ToInt32(Website.GetMenuConfigHtmlValue("MessageRowNum"));
        }
        catch
        {

        }

        // On a first request nothing is bound here; data only loads on postback or when the pager
        // raises its page-changed event.
        if (IsPostBack)
        {
            Bind();
        }

    }


    protected void Bind()
    {
        string FileName = (Request.QueryString["FileName"] ?? "").Trim();


        // Only lowercase letters, digits and underscores, up to 30 characters, are accepted,
        // because FileName is written straight into the SQL filter below; anything else leaves the
        // page unbound.
        bool WhetherValid = Strings.RegexValid(FileName, "^[a-z0-9_]{0,30}$");
        if (WhetherValid)
        {

            // Rewritten links use the static "-4_" form for adding a message and "-L4_" for the
            // list, matching the pattern given to the pager.
            if (Website.IsURLRewriter())
            {
                AddMessageLink.NavigateUrl = string.Format("{0}-4_{1}.{2}", FileName, Website.GetLanguage(), Website.HTMLExtension());
                MessageListLink.NavigateUrl = string.Format("{0}-L4_{1}.{2}", FileName, Website.GetLanguage(), Website.HTMLExtension());
            }
            else
            {
                AddMessageLink.NavigateUrl = string.Format("~/Message.aspx?FileName={0}&Language={1}", FileName, Website.GetLanguage());
                MessageListLink.NavigateUrl = string.Format("~/MessageList.aspx?FileName={0}&Language={1}", FileName, Website.GetLanguage());
            }


            DbFactory DbFactory = new DbFactory();
            IDb db = DbFactory.DriverDb();

            db.Open();
            // The finally block closes the connection even when a cast or lookup below throws.
            try
            {
                 myConfigDataRow = db.TopRow("*", "messageConfig", string.Format("FileName='{0}' AND SiteLanguage={1} ",FileName, Website.GetLanguage()), "");
                if (myConfigDataRow != null)
                {
                    string MenuName = (string)myConfigDataRow["MenuName"];
                
                    this.Page.Title = string.Format("{0} - {1}", MenuName, Website.GetHtmlValue("WebsiteTitle"));

                    SideMenuTitle.Text = MenuName;
                    PageMainContentTitle.Text = MenuName;


                    string Query;
                    string Secrecy = (string)myConfigDataRow["Secrecy"];
                    string MenuId = (string)myConfigDataRow["MenuId"];

                    // Secrecy "2" hides the list and queries MenuId '0' instead of the real menu;
                    // "1" limits the list to rows with IsAuditing '1'; any other value lists every
                    // message of the menu.
                    if (Secrecy == "2")
                    {
                        MessageListLi.Visible = false;
                        MessageListRepeater.Visible = false;
                        Query = "MenuId='0' ";
                    }
                    else if (Secrecy == "1")
                    {
                        Query = string.Format ("MenuId={0} AND IsAuditing='1' ",MenuId);
                    }
                    else
                    {
                        Query = string.Format("MenuId={0} ", MenuId);
                    }

                    // The total is set before the page query so the pager can clamp its page index
                    // and page count.
                    MessageListPager.RecordCount = db.Scalar("count(MessageId)", "message", Query);

                    // Messages come back newest first, paged by the pager's current index and size
                    // and keyed on MessageId.
                    DataTable DtMessageList = db.DataTablePageSplit("*", "message", Query, "MessageId DESC", MessageListPager.CurrentPageIndex.ToString(), MessageListPager.PageSize.ToString(), "MessageId");

                    MessageListRepeater.DataSource = DtMessageList;
                    MessageListRepeater.DataBind();

          
                    string PageHref;
                    if (Website.IsURLRewriter())
                    {
                        PageHref = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                    }
                    else
                    {
                        PageHref = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
                    }

                    // The breadcrumb is raw HTML: a link to the home page, "&gt;", then the
                    // section name.
                    SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;{2}", PageHref, GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), MenuName);



                    PlealseLogin.Text = GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();

                    DataRow MenuDataRow = db.TopRow("Encrypt", "menu", string.Format("MenuId={0}", (string)myConfigDataRow["MenuId"]), "");

                    // For config id 12 the key is "4_12_a", checked against the menu's Encrypt
                    // value.
                    string RoleKey = string.Format("4_{0}_a", (string)myConfigDataRow["MessageConfigId"]);


                    bool WhetherSecure = PelsaVio.Web.MemberLogin.RoleValidate((string)MenuDataRow["Encrypt"], RoleKey);
                    // When RoleValidate returns true the NoLoginPanel is shown in place of the
                    // LoginPanel.
                    if (WhetherSecure)
                    {
                        NoLoginPanel.Visible = true;
                        LoginPanel.Visible = false;
                    }
                }

            }
            finally
            {
                db.Close();
            }

        }
    }



    protected void MessageListPager_PageChanged(Object src, EventArgs e)
    {
        Bind();
    }

    protected void MessageListPager_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {

        // Copying the new index here is what lets Bind, called from the page-changed handler,
        // query the requested page.
        MessageListPager.CurrentPageIndex = e.NewPageIndex;
       


    }

    protected void MessageListRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        // Hides the unused field rows. With FieldNum "5" the loop runs i = 5 to 14 and hides rows
        // 6 to 15, so rows 0 to 5 stay visible. The template table must have at least 16 rows.
        int FieldNumber = Convert.ToInt32((string)myConfigDataRow["FieldNum"]);

        Table MessageTable = (Table) e.Item.FindControl("MessageTable");
 
        for (int i = FieldNumber; i < 15; i++)
        {
            MessageTable.Rows[i + 1].Visible = false;
 
        }

    }

    protected void MessageListRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {

        Table MessageTable = (Table)e.Item.FindControl("MessageTable");

        // The Answer literal is already bound at this point, so its text reflects the stored
        // reply.
        string Answer =((Literal) MessageTable.FindControl("Answer")).Text;

        // With no reply text, row 17, which shows the answer, is hidden.
        if (Answer == null | Answer =="") {
            MessageTable.Rows[17].Visible = false;
        }

    }
}
