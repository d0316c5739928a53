/*
 * Shows the logged-in member's messages in pages, each message rendered as a table whose unused
 * rows are hidden. Page_Load shows the login prompt and stops for visitors who fail
 * MemberLogin.Validate. Otherwise it configures MessageListPager and calls Bind on postbacks. Bind
 * loads rows from memberMessageList by the MemberId kept in session, and ItemDataBound trims each
 * message table.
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

public partial class MemberMessage : System.Web.UI.Page {

    protected override void InitializeCulture() {
        UICulture = Website.GetUICulture();
    }

    /// <summary>
    /// Uses MemberMessage.master in the culture folder, then that folder's Page.master, then the
    /// default Page.master.
    /// </summary>
    private void Page_PreInit(object sender, System.EventArgs e) {
        string masterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        string masterFile = string.Format("{0}/MemberMessage.master", masterPath);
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
        // Returning here also skips the pager setup, the binding and the page title.
        if (!MemberLogin.Validate()) {
            NoLoginPanel.Visible = true;
            LoginPanel.Visible = false;
            return;
        }

        this.MaintainScrollPositionOnPostBack =true;

        MessageListPager.RecordCount = 583640; //要显示的记录的总数
        MessageListPager.PageIndexOutOfRangeErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "PageIndexOutOfRangeErrorMessage").ToString(); //用户输入的页码超出了起始页和最后一页的指定范围
        MessageListPager.InvalidPageIndexErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal", "InvalidPageIndexErrorMessage").ToString();
        MessageListPager.SubmitButtonText = this.GetGlobalResourceObject("WebResourcesGlobal", "PagerSubmitButtonText").ToString();

        try {
            MessageListPager.PageSize = Convert.ToInt32(Website.GetMenuConfigHtmlValue("MessageRowNum"));
        } catch { }

        // Postbacks bind here before the pager events run; a page change then binds again from
        // PageChanged with the new index.
        if (IsPostBack) {
            Bind();
        }
        this.Page.Title = string.Format("{0} - {1}", this.GetLocalResourceObject("MemberMessagePage.Title").ToString(), Website.GetHtmlValue("WebsiteTitle"));
    }


    //数据绑定
    protected void Bind() {
        string url;
        if (Website.IsURLRewriter()) {
            url = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
        } else {
            url = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
        }
        SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;{2}", url, this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName").ToString(), this.GetLocalResourceObject("MemberMessagePage.Title").ToString());

        DbFactory dbFactory = new DbFactory();
        IDb db = dbFactory.DriverDb();
        db.Open();
        // Rows are filtered only by the session's MemberId, so both the count and the page query
        // return that member's messages alone.
        string condition = "MemberId=" + (string)Session["MemberId"] + " ";
        MessageListPager.RecordCount = db.Scalar("count(MessageId)", "memberMessageList", condition);
        DataTable contentDt = db.DataTablePageSplit(
                    "*",
                    "memberMessageList",
                    condition,
                    "MessageId DESC",
                    MessageListPager.CurrentPageIndex.ToString(),
                    MessageListPager.PageSize.ToString(),
                    "MessageId"
                );
        // The page's rows are already held in the DataTable, so the connection closes before the
        // repeater binds.
        db.Close();

        MessageListRepeater.DataSource = contentDt;
        MessageListRepeater.DataBind();
    }

    protected void MessageListPager_PageChanged(object src, EventArgs e) {
        Bind();
    }

    protected void MessageListPager_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e) {
        MessageListPager.CurrentPageIndex = e.NewPageIndex;
    }

    protected void MessageListRepeater_ItemCreated(object sender, RepeaterItemEventArgs e) {
    }

    protected void MessageListRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e) {
        Table table=(Table)e.Item.FindControl("MessageTable");
        // The hidden field must hold an integer, or Convert throws FormatException during binding.
        int fieldNum=Convert.ToInt32(((HiddenField)table.FindControl("FieldNumHiddenField")).Value);
        string answer=((Literal)table.FindControl("Answer")).Text;

        if (answer==null || answer=="") {
            table.Rows[17].Visible=false;//留言回复
        }

        // Hides rows fieldNum+1 through 15. For example, fieldNum 3 hides rows 4 to 15, and
        // fieldNum 15 or more hides none.
        for (int i=fieldNum;i<15 ;i++ ) {
            table.Rows[i+1].Visible = false;
        }
    }
}
