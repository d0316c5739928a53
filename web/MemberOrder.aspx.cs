/*
 * Lists the logged-in member's orders for the current site language in the OrderList GridView.
 * Visitors who fail MemberLogin.Validate get the login prompt and nothing else. Otherwise the
 * first request loads the money unit and binds, and later binding happens only through
 * PageIndexChanging.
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

public partial class MemberOrder : System.Web.UI.Page {

    /// <summary>
    /// Reset to ￥ on every request. Only the first request reads MoneyUnit, so on postbacks this
    /// field holds the default.
    /// </summary>
    protected string _moneyUnit="￥";

    protected override void InitializeCulture() {
        UICulture = Website.GetUICulture();
    }

    private void Page_PreInit(object sender, System.EventArgs e) {
        string masterPath = string.Format("~/Master/{0}", Website.GetUICulture());

        string masterFile = string.Format("{0}/MemberOrder.master", masterPath);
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
        //检查用户是否登陆
        if (!MemberLogin.Validate()) {
            NoLoginPanel.Visible = true;
            LoginPanel.Visible = false;
            return;
        }

        this.MaintainScrollPositionOnPostBack =true;

        // If the MoneyUnit lookup fails, the default unit stays and binding still runs.
        if (!IsPostBack) {
            try {
                _moneyUnit = Website.GetMenuConfigHtmlValue("MoneyUnit");
            } catch { }
            Bind();
        }
        this.Page.Title = string.Format("{0} - {1}", this.GetLocalResourceObject("MemberOrderPage.Title").ToString(), Website.GetHtmlValue("WebsiteTitle"));
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    protected void Bind() {
        string url;
        if (Website.IsURLRewriter()) {
            url = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
        } else {
            url = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
        }

        SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;{2}", url, this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName").ToString(), this.GetLocalResourceObject("MemberOrderPage.Title").ToString());

        DbFactory dbFactory = new DbFactory();
        IDb db = dbFactory.DriverDb();
        db.Open();
        // Fetches every matching order, newest OrderId first, with no paging in the query; the
        // GridView chooses which page of this full table to show.
        DataTable OrderDataTable = db.DataTable("OrderNum,OrderId,TotalPrices,PurchaserState,BargainorState,AddTime", "orderTable", "SiteLanguage=" + Website.GetLanguage() + " AND MemberId=" + Session["MemberId"], "OrderId DESC");

        OrderList.DataSource = OrderDataTable;
        OrderList.DataBind();
        db.Close();
    }
    /// <summary>
    /// Setting PageIndex before rebinding the full table makes the GridView display the requested
    /// page.
    /// </summary>
    protected void OrderList_PageIndexChanging(object sender, GridViewPageEventArgs e) {
        OrderList.PageIndex = e.NewPageIndex;
        Bind();
    }
}
