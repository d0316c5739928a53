/*
 * Shows one order of the logged-in member and lets the member act on it. Page_Load turns away
 * visitors without a member login; otherwise it binds on the first request only. Bind loads the
 * order by the query id and the member id in session, fills the consignee, price, delivery and
 * payment controls, picks the action buttons from the purchaser state and binds the goods grid.
 * Each button handler takes the order id from the hidden field Bind filled, checks ownership and
 * state again in the database, then updates or deletes. It then rebinds or redirects.
 */
#pragma warning disable 1591

namespace ASP {
    using System;
    using System.Data;
    
    
    /// <summary>
    /// MemberOrderDetail 的类
    /// </summary>
    public class MemberOrderDetail : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// MemberControlMenu1 控件。
        /// </summary>
        protected global::ASP.Controls_MemberControlMenu MemberControlMenu1;
        
        /// <summary>
        /// SiteMapPath 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal SiteMapPath;
        
        /// <summary>
        /// PlealseLogin 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label PlealseLogin;
        
        /// <summary>
        /// MemberLogin1 控件。
        /// </summary>
        protected global::PelsaVio.Control.MemberLogin MemberLogin1;
        
        /// <summary>
        /// NoLoginPanel 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel NoLoginPanel;
        
        /// <summary>
        /// Message 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Message;
        
        /// <summary>
        /// OrderInfo 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal OrderInfo;
        
        /// <summary>
        /// OrderId 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.HiddenField OrderId;
        
        /// <summary>
        /// OrderNumLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal OrderNumLiteral;
        
        /// <summary>
        /// OrderNum 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal OrderNum;
        
        /// <summary>
        /// StateLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal StateLiteral;
        
        /// <summary>
        /// State 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal State;
        
        /// <summary>
        /// AddTimeLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal AddTimeLiteral;
        
        /// <summary>
        /// AddTime 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal AddTime;
        
        /// <summary>
        /// TotalPricesLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal TotalPricesLiteral;
        
        /// <summary>
        /// TotalPrices 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal TotalPrices;
        
        /// <summary>
        /// DeliveryLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal DeliveryLiteral;
        
        /// <summary>
        /// DeliveryName 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal DeliveryName;
        
        /// <summary>
        /// DeliveryMoneyLabel 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label DeliveryMoneyLabel;
        
        /// <summary>
        /// DeliveryMoney 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Label DeliveryMoney;
        
        /// <summary>
        /// DeliveryContent 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal DeliveryContent;
        
        /// <summary>
        /// PaymentLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal PaymentLiteral;
        
        /// <summary>
        /// PaymentName 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal PaymentName;
        
        /// <summary>
        /// PaymentContent 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal PaymentContent;
        
        /// <summary>
        /// ControlLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ControlLiteral;
        
        /// <summary>
        /// ControlButton1 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button ControlButton1;
        
        /// <summary>
        /// ControlButton2 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button ControlButton2;
        
        /// <summary>
        /// ControlButton0 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button ControlButton0;
        
        /// <summary>
        /// MerchandiseInfo 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal MerchandiseInfo;
        
        /// <summary>
        /// GoodsList 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GoodsList;
        
        /// <summary>
        /// ConsigneeInfo 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeInfo;
        
        /// <summary>
        /// ConsigneeNameLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeNameLiteral;
        
        /// <summary>
        /// ConsigneeName 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeName;
        
        /// <summary>
        /// ConsigneeEmailLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeEmailLiteral;
        
        /// <summary>
        /// ConsigneeEmail 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeEmail;
        
        /// <summary>
        /// ConsigneeTelLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeTelLiteral;
        
        /// <summary>
        /// ConsigneeTel 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeTel;
        
        /// <summary>
        /// ConsigneePostLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneePostLiteral;
        
        /// <summary>
        /// ConsigneePost 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneePost;
        
        /// <summary>
        /// ConsigneeAddressLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeAddressLiteral;
        
        /// <summary>
        /// ConsigneeAddress 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeAddress;
        
        /// <summary>
        /// ConsigneeRemarkLiteral 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeRemarkLiteral;
        
        /// <summary>
        /// ConsigneeRemark 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ConsigneeRemark;
        
        /// <summary>
        /// LoginPanel 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel LoginPanel;
        
        /// <summary>
        /// This is the currency sign used when the MoneyUnit lookup fails. Page_Load reloads it
        /// only on a first request, so a Bind called from a button handler on postback uses this
        /// default.
        /// </summary>
        protected string _moneyUnit = "￥";
        
        protected override void InitializeCulture() {
            UICulture = global::PelsaVio.Web.Website.GetUICulture();
        }
        
        /// <summary>
        /// Candidates are tried in order: MemberOrderDetail.master, then Page.master in the culture
        /// folder, then Page.master in the Default folder. The last one is assigned without an
        /// existence check.
        /// </summary>
        private void Page_PreInit(object sender, EventArgs e) {
            string masterFolder = string.Format("~/Master/{0}", global::PelsaVio.Web.Website.GetUICulture());
            string masterFile = string.Format("{0}/MemberOrderDetail.master", masterFolder);
            if (global::PelsaVio.Web.FSO.FileValid(Server.MapPath(masterFile))) {
                MasterPageFile = masterFile;
                return;
            }
            masterFile = string.Format("{0}/Page.master", masterFolder);
            if (global::PelsaVio.Web.FSO.FileValid(Server.MapPath(masterFile))) {
                MasterPageFile = masterFile;
                return;
            }
            MasterPageFile = "~/Master/Default/Page.master";
        }
        
        protected void Page_Load(object sender, EventArgs e) {
            // A visitor without a valid member session sees only the login panel. The return also
            // skips binding, hiding the message and setting the title.
            if (!global::PelsaVio.Web.MemberLogin.Validate()) {
                NoLoginPanel.Visible = true;
                LoginPanel.Visible = false;
                return;
            }
            // Binding only on the first request lets view state carry the controls across
            // postbacks. The button handlers rely on this to read OrderId.Value and OrderNum.Text
            // from the earlier render.
            if (!IsPostBack) {
                try {
                    // A failing config lookup is swallowed, and the default sign is kept.
                    _moneyUnit = global::PelsaVio.Web.Website.GetMenuConfigHtmlValue("MoneyUnit");
                } catch {
                }
                Bind();
            }
            MaintainScrollPositionOnPostBack = true;
            // Load runs before click handlers, so this hides the message on every request. A
            // handler that runs afterwards can still show it.
            this.Message.Visible = false;
            this.Page.Title = string.Format("{0} - {1}", this.GetLocalResourceObject("MemberOrderDetailPage.Title").ToString(), global::PelsaVio.Web.Website.GetHtmlValue("WebsiteTitle"));
        }
        
        protected void Bind() {
            string homeUrl;
            if (global::PelsaVio.Web.Website.IsURLRewriter()) {
                homeUrl = string.Format("index_{0}.{1}", global::PelsaVio.Web.Website.GetLanguage(), global::PelsaVio.Web.Website.HTMLExtension());
            } else {
                homeUrl = string.Format("Index.aspx?Language={0}", global::PelsaVio.Web.Website.GetLanguage());
            }
            // The breadcrumb reads home > order list > this page. The language is appended as {4}
            // to the order list link.
            SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;<a href=\"MemberOrder.aspx?Language={4}\" >{2}</a>&gt;{3}",
                homeUrl,
                this.GetGlobalResourceObject("WebResourcesGlobal", "TopPageName").ToString(),
                this.GetLocalResourceObject("MemberOrderPage.Title").ToString(),
                this.GetLocalResourceObject("MemberOrderDetailPage.Title").ToString(),
                global::PelsaVio.Web.Website.GetLanguage());
            string id = (Request.QueryString["id"] ?? "").Trim();
            // The id may be 1 to 30 digits or underscores. An absent id or any other character
            // skips the database work and leaves the order fields empty.
            bool valid = global::PelsaVio.Web.Strings.RegexValid(id, "^[0-9_]{1,30}$");
            if (valid) {
                global::PelsaVio.Data.DbFactory factory = new global::PelsaVio.Data.DbFactory();
                global::PelsaVio.Data.IDb db = factory.DriverDb();
                db.Open();
                // The session member id is passed as the @p0 parameter, so only an order owned by
                // the current member is returned. SiteLanguage and OrderId are formatted into the
                // filter text.
                DataRow order = db.TopRow("*", "orderList", string.Format("SiteLanguage={0} AND OrderId={1} AND MemberId=@p0", global::PelsaVio.Web.Website.GetLanguage(), id), "OrderId DESC", Session["MemberId"]);
                if (order != null) {
                    // The id is kept in a hidden field so the button handlers can find this order
                    // after a postback without the query string.
                    OrderId.Value = (string)order["OrderId"];
                    ConsigneeName.Text = (string)order["ConsigneeName"];
                    ConsigneeEmail.Text = (string)order["ConsigneeEmail"];
                    ConsigneeTel.Text = (string)order["ConsigneeTel"];
                    ConsigneeAddress.Text = (string)order["ConsigneeAddress"];
                    // Leading and trailing line breaks are stripped, and each CRLF becomes <br />.
                    // For example, "\r\nA\r\nB\r\n" renders as "A<br />B".
                    ConsigneeRemark.Text = ((string)order["ConsigneeRemark"]).Trim(new char[] { '\n', '\r' }).Replace("\r\n", "<br />");
                    ConsigneePost.Text = (string)order["ConsigneePost"];
                    OrderNum.Text = (string)order["OrderNum"];
                    // The state text joins two resource entries keyed by the stored numbers.
                    // BargainorState 2 and PurchaserState 1 give "<BargainorState2
                    // text>[<PurchaserState1 text>]".
                    State.Text = this.GetGlobalResourceObject("WebResourcesGlobal", "BargainorState" + (string)order["BargainorState"]).ToString() + "[" + this.GetGlobalResourceObject("WebResourcesGlobal", "PurchaserState" + (string)order["PurchaserState"]).ToString() + "]";
                    AddTime.Text = Convert.ToDateTime((string)order["AddTime"]).ToString("yy/MM/dd hh:mm:ss");
                    TotalPrices.Text = _moneyUnit + (string)order["TotalPrices"];
                    DeliveryName.Text = (string)order["DeliveryName"];
                    // The delivery money is parsed as a float and shown with two decimals, so "5"
                    // becomes "5.00" after the currency sign. TotalPrices is shown as stored.
                    DeliveryMoney.Text = _moneyUnit + Convert.ToSingle((string)order["DeliveryMoney"]).ToString("0.00");
                    DeliveryContent.Text = (string)order["DeliveryContent"];
                    PaymentName.Text = (string)order["PaymentName"];
                    PaymentContent.Text = (string)order["PaymentContent"];
                    string purchaserState = (string)order["PurchaserState"];
                    string bargainorState = (string)order["BargainorState"];
                    // The purchaser state decides the buttons. State 0 enables button 1 and shows
                    // button 0. State 1 hides all three, then shows button 2 only when the
                    // bargainor state is 2. State 2 hides all three. Any other value shows buttons
                    // 1 and 0. These cases match the state conditions the handlers check again
                    // below.
                    if (purchaserState == "0") {
                        ControlButton1.Enabled = true;
                        ControlButton2.Visible = false;
                        ControlButton0.Visible = true;
                    } else if (purchaserState == "1") {
                        ControlButton1.Visible = false;
                        ControlButton2.Visible = false;
                        ControlButton0.Visible = false;
                        if (bargainorState == "2") {
                            ControlButton2.Visible = true;
                        }
                    } else if (purchaserState == "2") {
                        ControlButton1.Visible = false;
                        ControlButton2.Visible = false;
                        ControlButton0.Visible = false;
                    } else {
                        ControlButton1.Visible = true;
                        ControlButton2.Visible = false;
                        ControlButton0.Visible = true;
                    }
                    // Goods are matched by order number. Single quotes are doubled because the
                    // number sits inside a quoted literal.
                    DataTable goods = db.DataTable("*", "goodsList", string.Format("SiteLanguage={0} AND OrderNum='{1}'", global::PelsaVio.Web.Website.GetLanguage(), OrderNum.Text.Replace("'", "''")), "GoodsId DESC");
                    GoodsList.DataSource = goods;
                    GoodsList.DataBind();
                }
                db.Close();
            }
        }
        
        /// <summary>
        /// Sets purchaser state 1, but only if the current member owns the order and it is not
        /// already in state 1 or 2; otherwise it returns silently. The rebind refreshes the
        /// buttons, and with state 1 buttons 1 and 0 are hidden.
        /// </summary>
        protected void ControlButton1_Click(object sender, EventArgs e) {
            string id = OrderId.Value.Trim();
            bool valid = global::PelsaVio.Web.Strings.RegexValid(id, "^[0-9]{0,30}$");
            if (valid) {
                global::PelsaVio.Data.DbFactory factory = new global::PelsaVio.Data.DbFactory();
                global::PelsaVio.Data.IDb db = factory.DriverDb();
                db.Open();
                // The state is checked again in the database instead of being taken from which
                // buttons were rendered. A postback from an outdated page therefore can't change
                // an order already in state 1 or 2.
                if (db.TopRow("OrderId", "orderTable", "OrderId=@p0 AND MemberId=@p1 AND PurchaserState NOT IN(1,2)", "", id, Session["MemberId"]) == null) {
                    db.Close();
                    return;
                }
                string[,] fields = new string[,] { { "PurchaserState", "1", "int", "32" } };
                db.Update("orderTable", fields, string.Format("OrderId ={0}", id));
                db.Close();
                this.Message.Visible = true;
                this.Message.Text = this.GetLocalResourceObject("Message.Text2").ToString();
                Bind();
            }
        }
        
        /// <summary>
        /// Moves the order from purchaser state 1 to 2, and only when the bargainor state is 2.
        /// This is the one case in which Bind shows button 2.
        /// </summary>
        protected void ControlButton2_Click(object sender, EventArgs e) {
            string id = OrderId.Value.Trim();
            bool valid = global::PelsaVio.Web.Strings.RegexValid(id, "^[0-9]{0,30}$");
            if (valid) {
                global::PelsaVio.Data.DbFactory factory = new global::PelsaVio.Data.DbFactory();
                global::PelsaVio.Data.IDb db = factory.DriverDb();
                db.Open();
                if (db.TopRow("OrderId", "orderTable", "OrderId=@p0 AND MemberId=@p1 AND PurchaserState=1 AND BargainorState=2", "", id, Session["MemberId"]) == null) {
                    db.Close();
                    return;
                }
                string[,] fields = new string[,] { { "PurchaserState", "2", "int", "32" } };
                db.Update("orderTable", fields, string.Format("OrderId ={0}", id));
                db.Close();
                this.Message.Visible = true;
                this.Message.Text = this.GetLocalResourceObject("Message.Text1").ToString();
                Bind();
            }
        }
        
        /// <summary>
        /// Deletes the order and its goods under the same state rule as button 1. The id and order
        /// number are joined for one digits-only check, so both must be digits and together at most
        /// 30 characters. For example, id "15" and number "880012" give "15880012", which passes.
        /// </summary>
        protected void ControlButton0_Click(object sender, EventArgs e) {
            string id = OrderId.Value.Trim();
            string orderNum = OrderNum.Text.Trim();
            bool valid = global::PelsaVio.Web.Strings.RegexValid(id + orderNum, "^[0-9]{0,30}$");
            if (valid) {
                global::PelsaVio.Data.DbFactory factory = new global::PelsaVio.Data.DbFactory();
                global::PelsaVio.Data.IDb db = factory.DriverDb();
                db.Open();
                // The order number read from the rendered literal is matched together with the id
                // and the member here. The goods delete below therefore uses a number that belongs
                // to this member's order.
                if (db.TopRow("OrderId", "orderTable", "OrderId=@p0 AND OrderNum=@p1 AND MemberId=@p2 AND PurchaserState NOT IN(1,2)", "", id, orderNum, Session["MemberId"]) == null) {
                    db.Close();
                    return;
                }
                db.Delete("orderTable", string.Format("OrderId ={0}", id));
                db.Delete("goods", string.Format("OrderNum='{0}'", orderNum));
                db.Close();
                this.Message.Visible = true;
                this.Message.Text = this.GetLocalResourceObject("Message.Text0").ToString();
                // Redirect ends this request and sends the member to the order list in the current
                // language.
                Response.Redirect(string.Format("MemberOrder.aspx?Language={0}", global::PelsaVio.Web.Website.GetLanguage()));
            }
        }
        
        /// <summary>
        /// Profile 属性。
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance 属性。
        /// </summary>
        protected new ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
    }
}

#pragma warning restore 1591
