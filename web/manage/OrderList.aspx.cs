/*
 * Lists orders for the current site language, optionally filtered, and lets a manager inspect one
 * order and change its state. Bind builds the filter from the search controls once the hidden
 * IsSearch flag is "1", and the flag keeps the search active across paging. OrderList_RowCommand
 * loads the chosen order into the detail panel and stores its id in EditId and its number in
 * OrderNum. Button1, Button2, Button3 and Button0 read those fields. The first three set
 * BargainorState to 1, 2 or 3, and Button0 deletes the order and its goods. Each of the four
 * repeats the m{MenuId}_g role check before writing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PelsaVio.Data;
using PelsaVio.Web;
public partial class manage_OrderList : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.Visible = false;

        if (!IsPostBack) //判断是否第一次加载
        {
            Bind();
        }
    }
    protected void Bind()
    {
        String MenuId = ManageSiteInfo.GetMenuId();
        String MenuName = ManageSiteInfo.GetMenuName();
        // The label shows the menu name from ManageSiteInfo, and MenuId also builds the role name
        // checked below.
        this.MenuName.Text = MenuName;
        DbFactory DbF = new DbFactory();
        IDb Db;
        Db = DbF.DriverDb();
        Db.Open();
        String QueryStr;
        // Only Search_Click sets IsSearch, and it then stays "1" on later postbacks, so paging
        // keeps the filter.
        if (IsSearch.Value == "1")
        {
            // Both state lists pass through IntegerList, so only whole numbers reach the IN
            // clauses.
            String PurchaserState = IntegerList(PurchaserStateList.SelectedValue.ToString());
            String BargainorState = IntegerList(BargainorStateList.SelectedValue.ToString());
            QueryStr = String.Format("BargainorState IN({0}) AND PurchaserState IN({1}) AND SiteLanguage={2}", BargainorState, PurchaserState, ManageSiteInfo.SiteLanguage());
            String OrderNumKey = this.OrderNumKey.Text;
            if (!(OrderNumKey == "" | OrderNumKey == null))
            {
                // Single quotes are doubled so the key stays inside the LIKE string literal. An
                // empty or null key adds no order-number filter.
                QueryStr = String.Format("{0} AND OrderNum LIKE '%{1}%'", QueryStr, OrderNumKey.Replace("'", "''"));
            }
        }
        else
        {
            QueryStr = String.Format("SiteLanguage={0}", ManageSiteInfo.SiteLanguage());
        }
        DataTable DT = Db.DataTable("OrderNum,OrderId,TotalPrices,PurchaserState,BargainorState,AddTime,AddIP", "orderTable", QueryStr, "OrderId DESC");
        Db.Close();
        OrderList.DataSource = DT;
        OrderList.DataBind();
        // Without the role, the whole grid is disabled after the data is bound.
        if (!ManagerLogin.ValidateRole(String.Format("m{0}_g", MenuId)))
        {
            OrderList.Enabled = false;
        }
    }
    /// <summary>
    /// Splits a comma list, parses each part as a long and joins them again; for example, " 1, 02"
    /// becomes "1,2". An empty or non-numeric part makes long.Parse throw FormatException.
    /// </summary>
    private static String IntegerList(String Value)
    {
        String[] Parts = Value.Split(',');
        for (int i = 0; i < Parts.Length; i++)
        {
            Parts[i] = long.Parse(Parts[i].Trim()).ToString();
        }
        return String.Join(",", Parts);
    }
    protected void ProductList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // PageIndex must be set before Bind so that DataBind shows the requested page.
        OrderList.PageIndex = e.NewPageIndex;
        Bind();
    }
    protected void ProductList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
    }
    protected void ProductList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
    }
    protected void ProductList_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }
    protected void ProductList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
    }

    protected void Search_Click(object sender, EventArgs e)
    {
        // Turns on the filtered query for this bind and for later ones.
        IsSearch.Value = "1";
        Bind();
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (!ManagerLogin.ValidateRole(String.Format("m{0}_g", ManageSiteInfo.GetMenuId())))
        {
            Msg.Visible = true;
            Msg.Text = "您无此权限";
            MsgUpdatePanel.Update();
            return;
        }
        String Key = this.EditId.Value;
        // The key must be digits only, at most 30 of them, before it goes unquoted into the
        // condition. When it fails the pattern, nothing is written and no message shows.
        if (Strings.RegexValid(Key, "^[0-9]{0,30}$"))
        {
            DbFactory DbF = new DbFactory();
            IDb Db;
            Db = DbF.DriverDb();
            Db.Open();
            // Sets BargainorState to 1 for the order in EditId, the id stored by the orderDisposal
            // command.
            String[,] Update = new String[,] {
                {"BargainorState","1","int","32" }
            };
            Db.Update("orderTable", Update, String.Format("OrderId ={0}", Key));
            Db.Close();
            Msg.Visible = true;
            Msg.Text = "确认到款操作成功！";
            // Rebinding and refreshing both panels shows the message and the new state in the
            // list.
            Bind();
            MsgUpdatePanel.Update();
            OrderListUpdatePanel.Update();
        }


    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        if (!ManagerLogin.ValidateRole(String.Format("m{0}_g", ManageSiteInfo.GetMenuId())))
        {
            Msg.Visible = true;
            Msg.Text = "您无此权限";
            MsgUpdatePanel.Update();
            return;
        }
        String Key = this.EditId.Value;
        if (Strings.RegexValid(Key, "^[0-9]{0,30}$"))
        {
            DbFactory DbF = new DbFactory();
            IDb Db;
            Db = DbF.DriverDb();
            Db.Open();
            // Follows the same flow as Button1_Click, with BargainorState 2.
            String[,] Update = new String[,] {
                {"BargainorState","2","int","32" }
            };
            Db.Update("orderTable", Update, String.Format("OrderId ={0}", Key));
            Db.Close();
            Msg.Visible = true;
            Msg.Text = "确认已发货操作成功！";
            Bind();
            MsgUpdatePanel.Update();
            OrderListUpdatePanel.Update();
        }
    }
    protected void Button3_Click(object sender, EventArgs e)
    {
        if (!ManagerLogin.ValidateRole(String.Format("m{0}_g", ManageSiteInfo.GetMenuId())))
        {
            Msg.Visible = true;
            Msg.Text = "您无此权限";
            MsgUpdatePanel.Update();
            return;
        }
        String Key = this.EditId.Value;
        if (Strings.RegexValid(Key, "^[0-9]{0,30}$"))
        {
            DbFactory DbF = new DbFactory();
            IDb Db;
            Db = DbF.DriverDb();
            Db.Open();
            // Follows the same flow with BargainorState 3. Once an order has state 3,
            // orderDisposal disables Button1 and Button2 and hides Button0.
            String[,] Update = new String[,] {
                {"BargainorState","3","int","32" }
            };
            Db.Update("orderTable", Update, String.Format("OrderId ={0}", Key));
            Db.Close();
            Msg.Visible = true;
            Msg.Text = "订单归档操作成功！";
            Bind();
            MsgUpdatePanel.Update();
            OrderListUpdatePanel.Update();
        }
    }
    protected void Button0_Click(object sender, EventArgs e)
    {
        if (!ManagerLogin.ValidateRole(String.Format("m{0}_g", ManageSiteInfo.GetMenuId())))
        {
            Msg.Visible = true;
            Msg.Text = "您无此权限";
            MsgUpdatePanel.Update();
            return;
        }
        String OrderId = this.EditId.Value;
        String OrderNum = this.OrderNum.Text.Trim();
        // Testing the concatenation forces both the id and the order number to be digits only. For
        // example, id "15" with number "7788" gives "157788", which passes, while "15" with "A1"
        // fails.
        if (Strings.RegexValid(OrderId + OrderNum,"^[0-9]{0,30}$"))
        { 
        DbFactory DbF = new DbFactory();
        IDb Db;
        Db = DbF.DriverDb();
        Db.Open();
        // The order row is deleted first, then the goods rows with the same OrderNum, both over
        // one open connection.
        Db.Delete("orderTable", String.Format("OrderId ={0}", OrderId));
        Db.Delete("goods", String.Format("OrderNum='{0}'", OrderNum));
        Db.Close();
        
        Msg.Visible = true;
        Msg.Text = "订单取消操作成功！";
        Bind();
        MsgUpdatePanel.Update();
        OrderListUpdatePanel.Update();
        
        }

    }

    protected void OrderList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        String Action = e.CommandName;
        String Key = e.CommandArgument.ToString();

        switch (Action)
        {
            case("orderDisposal"):
                // Clearing CssClass makes the detail panel visible.
                this.OrderDisposalPanel.CssClass = "";
                this.EditId.Value = Key;
                
                 // A non-numeric key parses to 0 for this query, while EditId keeps the raw key
                 // for the buttons.
                 long OrderId;
                 long.TryParse(Key, out OrderId);
                 DbFactory DbF = new DbFactory();
                 IDb Db;
                 Db = DbF.DriverDb();
                 Db.Open();
                 try
                 {
                     // Every column below is read with a string cast. An exception from any of
                     // these reads still reaches finally, so the connection is closed.
                     DataRow Order = Db.TopRow("*", "orderList", String.Format("SiteLanguage={0} AND OrderId={1}", ManageSiteInfo.SiteLanguage(), OrderId), "OrderId DESC");
                     this.OrderId.Text = (String)Order["OrderId"];
                     this.ConsigneeName.Text = HttpUtility.HtmlEncode((String)Order["ConsigneeName"]);
                     this.ConsigneeEmail.Text = HttpUtility.HtmlEncode((String)Order["ConsigneeEmail"]);
                     this.ConsigneeTel.Text = HttpUtility.HtmlEncode((String)Order["ConsigneeTel"]);
                     this.ConsigneeAddress.Text = HttpUtility.HtmlEncode((String)Order["ConsigneeAddress"]);
                     // Leading and trailing newlines are trimmed, the text is HTML-encoded, and
                     // only then are CRLF pairs turned into <br />. That way the line breaks
                     // render while any markup in the remark stays encoded.
                     this.ConsigneeRemark.Text = HttpUtility.HtmlEncode(((String)Order["ConsigneeRemark"]).Trim( '\n', '\r' )).Replace("\r\n", "<br />");
                     this.ConsigneePost.Text = HttpUtility.HtmlEncode((String)Order["ConsigneePost"]);
                     this.OrderNum1.Text = (String)Order["OrderNum"];
                     // Filled here so that Button0_Click can delete this order's goods later.
                     this.OrderNum.Text = (String)Order["OrderNum"];
                     // The resource keys are built from the stored states; for example,
                     // BargainorState "2" and PurchaserState "0" read the keys BargainorState2 and
                     // PurchaserState0.
                     this.State.Text = GetGlobalResourceObject("WebResourcesGlobal", "BargainorState" + (String)Order["BargainorState"]).ToString() + "[" + GetGlobalResourceObject("WebResourcesGlobal", "PurchaserState" + (String)Order["PurchaserState"]).ToString() + "]";
                     this.AddTime.Text = Convert.ToDateTime((String)Order["AddTime"]).ToString("yy/MM/dd hh:mm:ss");
                     this.AddIP.Text = (String)Order["AddIP"];
                     this.TotalPrices.Text = (String)Order["TotalPrices"];
                     this.DeliveryName.Text = (String)Order["DeliveryName"];
                     // Parsed as a float and shown with two decimals; for example, "12.5" becomes
                     // "12.50".
                     this.DeliveryMoney.Text = Convert.ToSingle((String)Order["DeliveryMoney"]).ToString("0.00");
                     this.DeliveryContent.Text = (String)Order["DeliveryContent"];
                     this.PaymentName.Text = (String)Order["PaymentName"];
                     this.PaymentContent.Text = (String)Order["PaymentContent"];
                 
                     String PurchaserState= (String)Order["PurchaserState"];
                     String BargainorState=(String)Order["BargainorState"];
               


                     // Goods are matched by order number, with quotes doubled, and ordered by
                     // GoodsId descending.
                     DataTable GoodsListDT = Db.DataTable("*", "goodsList", String.Format("SiteLanguage={0} AND OrderNum='{1}'", ManageSiteInfo.SiteLanguage(), this.OrderNum.Text.Replace("'", "''")), "GoodsId DESC");
                     GoodsList.DataSource = GoodsListDT;
                     GoodsList.DataBind();

                     // State "3" turns off the two forward buttons and hides Button0. Any other
                     // state turns them back on, since the buttons keep their last setting between
                     // commands.
                     if (BargainorState == "3"){
                         this.Button1.Enabled = false;
                         this.Button2.Enabled = false;
                         this.Button0.Visible = false;
                     }
                     else
                     {
                         this.Button1.Enabled = true;
                         this.Button2.Enabled = true;
                         this.Button0.Visible = true;
                     }
                 }
                 finally
                 {
                     Db.Close();
                 }
                 break;
       }
            // Runs after any command, so the detail panel refreshes during a partial postback.
            this.OrderSaveUpdatePanel.Update();
    }


}
