/*
 * Shows one single content page chosen by the FileName query value and the site language.
 * Page_PreInit picks a master page by trying the most specific file first. Page_Load calls Bind on
 * every request. Bind reads the page row and fills the content, title, side menu of pages under
 * the same menu, breadcrumb and login panels.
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
public partial class PageView : System.Web.UI.Page
{
    protected override void InitializeCulture()
    {
        UICulture = Website.GetUICulture();
    }

    void Page_PreInit(object sender, EventArgs e)
    {
        // Trim is called directly, so the FileName query value must be present.
        string FileName = Request.QueryString["FileName"].Trim();

        string Language = Website.GetLanguage();
        string MasterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        // Tries "{FileName}-0_{Language}.master" in the culture folder, then that folder's
        // Page.master, then the default folder's Page.master without a check.
        string FullMasterPath = string.Format("{0}/{1}-0_{2}.master", MasterPath, FileName, Language);
      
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
        // Bound on postbacks too, so the content is rebuilt from the database each time.
        this.Bind();

    }


    protected void Bind()
    {
        string FileName = Request.QueryString["FileName"].Trim();


        // Only lowercase letters, digits and underscores, up to 30 characters, are accepted,
        // because FileName is written straight into the SQL filter; other values leave the page
        // empty.
        bool WhetherValid = Strings.RegexValid(FileName, "^[a-z0-9_]{0,30}$");

        if (WhetherValid)
        {

            DbFactory DbFactory = new DbFactory();
            IDb db = DbFactory.DriverDb();

            db.Open();
            DataRow myDataRow = db.TopRow("MenuId,Title,PageContent,SinglePageId", "singlePage", string.Format("FileName='{0}' AND SiteLanguage={1}", FileName, Website.GetLanguage()), "");
            if (myDataRow != null)
            {
                PageMainContent.Text = (string)myDataRow["PageContent"];
                PageMainContentTitle.Text = (string)myDataRow["Title"];
                this.Page.Title = string.Format("{0} - {1}", (string)myDataRow["Title"], Website.GetHtmlValue("WebsiteTitle"));

                // Every page under the same menu, in OrderId order, is used both for the side menu
                // and to build the breadcrumb chain.
                DataTable myDataTable = db.DataTable("Title,FileName,ParentId,SinglePageId", "SinglePage", string.Format("MenuId={0}", (string)myDataRow["MenuId"]), "OrderId ASC");

                PageSideMenu.MenuAttributer = "page";
                PageSideMenu.DataSource = myDataTable;
                PageSideMenu.DataBind();

  
                string PageHref;
                if (Website.IsURLRewriter())
                {
                    PageHref = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
                }
                else
                {
                    PageHref = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
                }


                // The breadcrumb begins with a home link. Function.PopulateSiteMapPath gets the
                // Title, SinglePageId and ParentId columns, the current page's id and the FileName
                // column to build the rest.
                SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>{2}", PageHref, GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), Function.PopulateSiteMapPath(myDataTable, "Title", "SinglePageId", "ParentId", (string)myDataRow["SinglePageId"], "FileName", "0"));


             
                PlealseLogin.Text = GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();

                DataRow MenuDataRow = db.TopRow("Encrypt", "menu", string.Format("MenuId={0}", (string)myDataRow["MenuId"]), "");

                // For page id 8 the key is "0_8,", checked against the menu's Encrypt value.
                string RoleKey = string.Format("0_{0},", (string)myDataRow["SinglePageId"]);

                bool WhetherSecure = PelsaVio.Web.MemberLogin.RoleValidate((string)MenuDataRow["Encrypt"], RoleKey);
                // When RoleValidate returns true the NoLoginPanel is shown in place of the
                // LoginPanel.
                if (WhetherSecure)
                {
                    NoLoginPanel.Visible = true;
                    LoginPanel.Visible = false;
                }
            }

            db.Close();

        }
    }




}
