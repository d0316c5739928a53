/*
 * Covers the shop from end to end: the cart, checkout, the member's order pages, and the admin's
 * order, payment and delivery pages. Each test builds its own data straight into the database
 * through site.Sql and then acts through Browser. NewShop, NewProduct, NewMember and NewOrder
 * insert a product menu with its root class, products, members and orders, with unique names so
 * tests sharing the site do not see each other's rows. RowButton finds the posted name of a button
 * in a grid row, Span reads the text of a label span, and MemberSignIn drives the member login
 * box. Totals are checked both as rendered text and as stored TotalPrices, and order progress is
 * checked as BargainorState and PurchaserState.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    /// <summary>
    /// This class shares the collection with SettingsTests, so the two classes do not run against
    /// the site at the same time.
    /// </summary>
    [Collection("site")]
    public class ShopTests
    {
        readonly SiteFixture site;
        public ShopTests(SiteFixture site) { this.site = site; }


        // A product menu (kind 3) with its root class and attribute row, as manage_Menu.Add_Click writes them; returns the class id.
        long NewShop(out long menuId)
        {
            string file = Unique("shop");
            // Attributer 3 is the product kind the shop pages use, and SiteLanguage 0 matches the
            // Language=0 pages the tests open.
            menuId = (long)site.Sql("insert into menu (MenuName,FileName,Attributer,Location,SiteLanguage,Encrypt,Show,Target,OrderId,Href)"
                + " values (@p0,@p1,3,1,0,0,1,'_self',0,''); select last_insert_rowid()", "产品" + file, file);
            // The product menu also gets its ProductConfig row, inserted with only the menu id.
            site.Sql("insert into ProductConfig (MenuId) values (@p0)", menuId);
            // The root class has ParentId 0, and its id is what NewProduct files products under.
            return (long)site.Sql("insert into ProductClass (MenuId,ParentId,ClassName,FileName,OrderId,SiteLanguage) values (@p0,0,@p1,@p2,0,0);"
                + " select last_insert_rowid()", menuId, "产品" + file, file);
        }

        long NewProduct(long classId, long menuId, string name, decimal price)
        {
            // ProductNumber is the name with N in front of it, which the order-detail checks
            // expect in the cell that follows the name.
            return (long)site.Sql("insert into Product (ProductClassId,ProductName,ProductNumber,Price,MenuId,SiteLanguage) values (@p0,@p1,@p2,@p3,@p4,0);"
                + " select last_insert_rowid()", classId, name, "N" + name, price, menuId);
        }

        // A registered member (password 123456); returns the name.
        string NewMember(out long memberId)
        {
            string name = Unique("m");
            // The member gets RoleId 2 and language 0. FullName and Address are what the order
            // page fills into the consignee fields after sign-in.
            memberId = (long)site.Sql("insert into member (MemberName,Password,FullName,Email,Tel,Address,RoleId,SiteLanguage)"
                + " values (@p0,'E10ADC3949BA59ABBE56E057F20F883E',@p1,'a@b.cn','010-1234','北京路1号',2,0); select last_insert_rowid()", name, "全名" + name);
            return name;
        }

        static void MemberSignIn(Browser b, string member)
        {
            // Posts the login box's name field, password field and button under the names b.NameOf
            // gives for them. The password is the clear text of the one NewMember stores.
            b.Post(new Dictionary<string, string> { { b.NameOf("MemberLogin1$MemberName"), member }, { b.NameOf("MemberLogin1$Password"), "123456" } },
                b.NameOf("MemberLogin1$LoginBt"));
        }

        // An order of one product placed by the member (the rows Order.SubmitButton_Click writes); returns OrderId.
        long NewOrder(long memberId, long productId, int language, out string orderNum)
        {
            // The order number is a 12-digit yyMMddHHmmss stamp plus six digits made from a GUID
            // hash. The hash is masked to non-negative, taken modulo 1000000 and zero-padded by
            // D6, so a remainder of 4217 becomes 004217. That gives 18 digits, the same shape the
            // checkout test expects of real order numbers.
            orderNum = DateTime.Now.ToString("yyMMddHHmmss") + ((Guid.NewGuid().GetHashCode() & 0x7FFFFFFF) % 1000000).ToString("D6");
            // One goods line of quantity 2, tied to the order by OrderNum rather than OrderId.
            site.Sql("insert into goods (OrderNum,ProductId,Num) values (@p0,@p1,2)", orderNum, productId);
            // DeliveryId and PaymentId are both language + 1, so a language-0 order uses method 1
            // and a language-1 order uses method 2. TotalPrices is a fixed '30.00' whatever the
            // product costs.
            return (long)site.Sql("insert into orderTable (OrderNum,MemberId,ConsigneeName,ConsigneeTel,ConsigneeAddress,TotalPrices,DeliveryId,PaymentId,AddIP,SiteLanguage)"
                + " values (@p0,@p1,'收货人','123','地址','30.00',@p2,@p2,'127.0.0.1',@p3); select last_insert_rowid()", orderNum, memberId, language + 1, language);
        }

        // The full name of the button id in the grid row that shows text.
        static string RowButton(Browser b, string text, string id)
        {
            // The non-greedy match keeps each match to one <tr>. A row counts when one of its
            // cells holds exactly text, bounded by > and <.
            foreach (Match tr in Regex.Matches(b.Html, "<tr\\b.*?</tr>", RegexOptions.Singleline))
                if (tr.Value.Contains(">" + text + "<"))
                    return Regex.Match(tr.Value, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
            // Throwing here gives a clear failure when no row on the page shows the text.
            throw new Exception("no row " + text);
        }

        static string Span(Browser b, string id)
        {
            // Accepts the bare id or an id prefixed by a container ending in '_'. It returns the
            // first such span's text, which must contain no child tags, or an empty string when no
            // span matches.
            return Regex.Match(b.Html, "<span id=\"([^\"]*_)?" + id + "\">([^<]*)</span>").Groups[2].Value;
        }

        [Fact]
        public void MemberFillsTheCartChecksOutAndSeesTheOrder()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            long cup = NewProduct(classId, menuId, Unique("杯"), 12.5m), pot = NewProduct(classId, menuId, Unique("壶"), 30m);
            string member = NewMember(out memberId);
            // A fresh browser has no member signed in. Each Cart.aspx?id= visit adds one of that
            // product, so after three visits the cup is in twice: 2 × 12.50 + 30.00 = 55.00.
            var b = site.NewBrowser().Get("/Cart.aspx?id=" + cup + "&Language=0");
            b.Get("/Cart.aspx?id=" + pot + "&Language=0").Get("/Cart.aspx?id=" + cup + "&Language=0");
            Assert.Equal("总价：￥55.00", Span(b, "Gross"));
            Assert.Contains("Order.aspx?Language=0", b.Html);

            // Without a sign-in, the order page asks for a login and offers no delivery choice.
            b.Get("/Order.aspx?Language=0");
            Assert.Contains("请先登录", b.Text);
            Assert.DoesNotContain("name=\"Delivery\"", b.Html);
            MemberSignIn(b, member);
            // After sign-in, the consignee fields are filled from the member row that NewMember
            // wrote.
            Assert.Equal("全名" + member, b.Value("ConsigneeName"));
            Assert.Equal("北京路1号", b.Value("ConsigneeAddress"));
            Assert.Equal("￥55.00", Span(b, "Gross"));
            // The delivery script is checked to post back through DeliverySubmitButton; the quotes
            // are escaped in the page's markup.
            Assert.Contains("__doPostBack(\\'DeliverySubmitButton\\'", b.Html);

            // the delivery radio posts back through DeliverySubmitButton; the fee joins the total
            b.Post(new Dictionary<string, string> { { "Delivery", "1|10" } }, eventTarget: "DeliverySubmitButton");
            // The posted value has the form id|fee, and method 1 costs 10, so 55.00 + 10.00 =
            // 65.00.
            Assert.Equal("￥65.00", Span(b, "Gross"));
            // the send button's script marks the postback so that the typed details are kept
            b.Post(new Dictionary<string, string> { { "Payment", "1" }, { "ConsigneeName", "收货人" + member }, { "ConsigneePost", "100000" },
                { "ConsigneeRemark", "上午送" }, { "DeliverySubmitHiddenField", "1" } }, "SubmitButton");
            Assert.Contains("订单已提交", b.Text);
            // The consignee name typed at checkout replaces the one that was filled in.
            Assert.Equal("收货人" + member, site.Sql("select ConsigneeName from orderTable where MemberId=@p0", memberId));
            // TotalPrices is compared as the text '65.00', and the row must also hold the chosen
            // delivery, payment and post code.
            Assert.Equal("65.00", site.Sql("select TotalPrices from orderTable where MemberId=@p0 and DeliveryId=1 and PaymentId=1 and ConsigneePost='100000'", memberId));
            string orderNum = (string)site.Sql("select OrderNum from orderTable where MemberId=@p0", memberId);
            Assert.Matches("^[0-9]{18}$", orderNum);
            // The two cup visits must end up as one goods line of quantity 2, not two lines. The
            // assertions expect Num as an int, where count(*) comes back as a long.
            Assert.Equal(2, site.Sql("select Num from goods where OrderNum=@p0 and ProductId=@p1", orderNum, cup));
            Assert.Equal(1, site.Sql("select Num from goods where OrderNum=@p0 and ProductId=@p1", orderNum, pot));
            // Sending the order empties the cart.
            Assert.Contains("购物车是空的", b.Get("/Cart.aspx?id=0&Language=0").Text);

            b.Get("/MemberOrder.aspx?Language=0");
            long orderId = (long)site.Sql("select OrderId from orderTable where OrderNum=@p0", orderNum);
            // The list links the order number to its detail page, with & encoded as &amp; in the
            // href.
            Assert.Contains("<a href=\"MemberOrderDetail.aspx?id=" + orderId + "&amp;Language=0\">" + orderNum + "</a>", b.Html);
            Assert.Contains("￥65.00", b.Text);
            b.Get("/MemberOrderDetail.aspx?id=" + orderId + "&Language=0");
            // A new order shows the not-yet-confirmed and unpaid status.
            Assert.Contains("未确认到款[未付款]", b.Text);
            Assert.Contains("收货人" + member, b.Text);
            Assert.Contains("上午送", b.Text);
            // The goods row reads name, N-number, unit price 12.50 and quantity 2.
            Assert.Matches("<td>[^<]*杯[^<]*</td><td>N[^<]*</td><td>12.50</td><td>2</td>", b.Html);
        }

        [Fact]
        public void AdminShipsAnOrderAndTheMemberSeesItAndReceivesIt()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            string productName = Unique("灯");
            long product = NewProduct(classId, menuId, productName, 15m);
            string member = NewMember(out memberId), orderNum;
            long orderId = NewOrder(memberId, product, 0, out orderNum);

            var admin = site.Admin().Get("/manage/OrderList.aspx?MenuId=" + menuId);
            // Searching by order number narrows the list, and Assert.Single checks that just one
            // DisposalBt is on the page before it is pressed.
            admin.Post(new Dictionary<string, string> { { "OrderNumKey", orderNum } }, "Search");
            Assert.Contains(orderNum, admin.Text);
            Assert.Single(Regex.Matches(admin.Html, "\\$DisposalBt\""));
            admin.Post(button: "DisposalBt");
            // The detail shows the consignee and delivery method 1 with its 10.00 fee that
            // NewOrder stored, and the goods line at 15.00 with quantity 2.
            Assert.Equal(orderId.ToString(), Span(admin, "OrderId"));
            Assert.Equal("收货人", Span(admin, "ConsigneeName"));
            Assert.Equal("快递", Span(admin, "DeliveryName"));
            Assert.Equal("10.00", Span(admin, "DeliveryMoney"));
            Assert.Contains(productName + "</td><td>N" + productName + "</td><td>15.00</td><td>2</td>", admin.Html);
            // Button1 confirms that payment arrived, giving state 1, and Button2 confirms
            // shipment, giving state 2.
            admin.Post(button: "Button1");
            Assert.Contains("确认到款操作成功", admin.Html);
            Assert.Equal(1, site.Sql("select BargainorState from orderTable where OrderId=@p0", orderId));
            admin.Post(button: "Button2");
            Assert.Contains("确认已发货操作成功", admin.Html);
            Assert.Equal(2, site.Sql("select BargainorState from orderTable where OrderId=@p0", orderId));
            Assert.Contains("已发货[未付款]", admin.Text);

            // The member opens the detail before signing in, and the sign-in post comes back to
            // the same page.
            var b = site.NewBrowser().Get("/MemberOrderDetail.aspx?id=" + orderId + "&Language=0");
            MemberSignIn(b, member);
            Assert.Contains("已发货[未付款]", b.Text);
            // The receipt button (ControlButton2) is not offered until the member confirms payment
            // with ControlButton1.
            Assert.DoesNotContain("ControlButton2", b.Html);
            b.Post(button: "ControlButton1");
            Assert.Contains("已确认付款", b.Text);
            Assert.Contains("已发货[已付款]", b.Text);
            // Once payment is confirmed, the cancel button (ControlButton0) is no longer offered.
            Assert.DoesNotContain("ControlButton0", b.Html);
            b.Post(button: "ControlButton2");
            Assert.Contains("已确认收货", b.Text);
            // Confirming receipt sets PurchaserState to 2, after which no member action button is
            // left.
            Assert.Equal(2, site.Sql("select PurchaserState from orderTable where OrderId=@p0", orderId));
            Assert.DoesNotContain("ControlButton", b.Html);
        }

        [Fact]
        public void MemberCancelsAnOrder()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            string member = NewMember(out memberId), orderNum;
            long orderId = NewOrder(memberId, NewProduct(classId, menuId, Unique("椅"), 30m), 0, out orderNum);
            var b = site.NewBrowser().Get("/MemberOrder.aspx?Language=0");
            MemberSignIn(b, member);
            Assert.Contains(orderNum, b.Text);
            // ControlButton0 on the detail page cancels the order. The order and its goods lines
            // are deleted, and the browser ends on the member's order list.
            b.Get("/MemberOrderDetail.aspx?id=" + orderId + "&Language=0").Post(button: "ControlButton0");
            Assert.EndsWith("/MemberOrder.aspx?Language=0", b.Url.PathAndQuery);
            Assert.DoesNotContain(orderNum, b.Text);
            Assert.Equal(0L, site.Sql("select count(*) from orderTable where OrderId=@p0", orderId));
            Assert.Equal(0L, site.Sql("select count(*) from goods where OrderNum=@p0", orderNum));
        }

        [Fact]
        public void AdminArchivesOneOrderAndCancelsAnother()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            long product = NewProduct(classId, menuId, Unique("桌"), 30m);
            NewMember(out memberId);
            string kept, cancelled;
            // Two orders for the same member and product: the first is archived and the second
            // cancelled.
            long keptId = NewOrder(memberId, product, 0, out kept), cancelledId = NewOrder(memberId, product, 0, out cancelled);

            var admin = site.Admin().Get("/manage/OrderList.aspx?MenuId=" + menuId);
            // RowButton picks the DisposalBt in the kept order's row, and Button3 archives that
            // order as state 3.
            admin.Post(button: RowButton(admin, kept, "DisposalBt")).Post(button: "Button3");
            Assert.Contains("订单归档操作成功", admin.Html);
            Assert.Equal(3, site.Sql("select BargainorState from orderTable where OrderId=@p0", keptId));
            // Filtering by state 3 with an empty number box lists the archived order and not the
            // untouched one.
            admin.Post(new Dictionary<string, string> { { "BargainorStateList", "3" }, { "OrderNumKey", "" } }, "Search");
            Assert.Contains(kept, admin.Text);
            Assert.DoesNotContain(cancelled, admin.Text);
            // an archived order can no longer be cancelled
            admin.Post(button: RowButton(admin, kept, "DisposalBt"));
            // No $Button0 may be rendered for the archived order.
            Assert.DoesNotContain("$Button0\"", admin.Html);

            // the next order opened on the same page has its buttons back
            admin.Post(new Dictionary<string, string> { { "BargainorStateList", "0,1,2,3" } }, "Search");
            admin.Post(button: RowButton(admin, cancelled, "DisposalBt"));
            // Button1 must not be rendered disabled for this order after the archived one was
            // shown.
            Assert.DoesNotMatch("name=\"[^\"]*\\$Button1\"[^>]*disabled", admin.Html);
            admin.Post(button: "Button0");
            Assert.Contains("订单取消操作成功", admin.Html);
            // Cancelling deletes the order row and its goods lines and removes the order from the
            // grid.
            Assert.Equal(0L, site.Sql("select count(*) from orderTable where OrderId=@p0", cancelledId));
            Assert.Equal(0L, site.Sql("select count(*) from goods where OrderNum=@p0", cancelled));
            Assert.DoesNotContain("<td>" + cancelled + "</td>", admin.Html);
        }

        [Fact]
        public void AdminOpensAnOrderOfTheEnglishSite()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            NewMember(out memberId);
            string orderNum, productName = Unique("lamp");
            // Language 1 makes NewOrder use method 2 for both delivery and payment.
            NewOrder(memberId, NewProduct(classId, menuId, productName, 8m), 1, out orderNum);
            var admin = site.Admin();
            // The admin is switched to language 1 before the list is opened, and the detail then
            // shows method 2's English names.
            admin.Post(new Dictionary<string, string> { { "SiteLanguageList", "1" } }, eventTarget: "SiteLanguageList");
            admin.Get("/manage/OrderList.aspx?MenuId=" + menuId);
            admin.Post(button: RowButton(admin, orderNum, "DisposalBt"));
            Assert.Equal("Express", Span(admin, "DeliveryName"));
            Assert.Equal("Cash on delivery", Span(admin, "PaymentName"));
            Assert.Contains(productName + "</td><td>N" + productName + "</td><td>8.00</td><td>2</td>", admin.Html);
        }

        [Fact]
        public void AdminAddsEditsAndDeletesAPaymentMethod()
        {
            long menuId;
            NewShop(out menuId);
            string name = Unique("网银"), renamed = Unique("支付宝");
            var b = site.Admin().Get("/manage/PaymentConfig.aspx?MenuId=" + menuId);
            b.Post(new Dictionary<string, string> { { "PaymentName", name }, { "PaymentContent", "<p>转账</p>" } }, "Save");
            Assert.Contains("支付方式添加成功", b.Html);
            // The new method is saved for this menu and language 0, with IsDel 0.
            Assert.Equal("<p>转账</p>", site.Sql("select PaymentContent from Payment where PaymentName=@p0 and MenuId=@p1 and SiteLanguage=0 and IsDel=0", name, menuId));

            // Edit loads the row back into the form. Saving with only the name changed must rename
            // that row rather than add a new one.
            b.Post(button: RowButton(b, name, "EditBt"));
            Assert.Equal(name, b.Value("PaymentName"));
            Assert.Equal("<p>转账</p>", b.Value("PaymentContent"));
            b.Post(new Dictionary<string, string> { { "PaymentName", renamed } }, "Save");
            Assert.Contains("支付方式更新成功", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from Payment where PaymentName=@p0", renamed));
            Assert.Equal(0L, site.Sql("select count(*) from Payment where PaymentName=@p0", name));

            // Delete is a soft delete: the row stays with IsDel true but drops out of the list.
            b.Post(button: RowButton(b, renamed, "DelBt"));
            Assert.Contains("支付方式删除成功", b.Html);
            Assert.DoesNotContain(renamed, b.Text);
            Assert.Equal(true, site.Sql("select IsDel from Payment where PaymentName=@p0", renamed));
        }

        [Fact]
        public void AdminAddsEditsAndDeletesADeliveryMethodWithItsFee()
        {
            long menuId;
            NewShop(out menuId);
            string name = Unique("顺丰");
            var b = site.Admin().Get("/manage/DeliveryConfig.aspx?MenuId=" + menuId);
            // A fee that is not a number is refused with a message, and no row is written.
            b.Post(new Dictionary<string, string> { { "DeliveryName", name }, { "DeliveryMoney", "十元" } }, "Save");
            Assert.Contains("费用须为数字", b.Html);
            Assert.DoesNotContain("配送方式添加成功", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from Delivery where DeliveryName=@p0", name));
            b.Post(new Dictionary<string, string> { { "DeliveryName", name }, { "DeliveryMoney", "12.5" }, { "DeliveryContent", "次日达" } }, "Save");
            Assert.Contains("配送方式添加成功", b.Html);
            // The fee 12.5 is stored as a number and shown in the grid with two decimals, while
            // the edit box later shows it as 12.5.
            Assert.Equal(12.5, Convert.ToDouble(site.Sql("select DeliveryMoney from Delivery where DeliveryName=@p0 and MenuId=@p1 and SiteLanguage=0", name, menuId)));
            Assert.Contains(">12.50<", b.Html);

            b.Post(button: RowButton(b, name, "EditBt"));
            Assert.Equal("12.5", b.Value("DeliveryMoney"));
            // Only the fee is posted, so the name stays and the row is still found by name, now
            // with fee 20.
            b.Post(new Dictionary<string, string> { { "DeliveryMoney", "20" } }, "Save");
            Assert.Contains("配送方式更新成功", b.Html);
            Assert.Equal(20.0, Convert.ToDouble(site.Sql("select DeliveryMoney from Delivery where DeliveryName=@p0", name)));

            b.Post(button: RowButton(b, name, "DelBt"));
            Assert.Contains("配送方式删除成功", b.Html);
            Assert.DoesNotContain(name, b.Text);
            // As with payment methods, delete leaves the row in place with IsDel true.
            Assert.Equal(true, site.Sql("select IsDel from Delivery where DeliveryName=@p0", name));
        }

        [Fact]
        public void CartChangesQuantitiesAndDeletesLines()
        {
            long menuId, classId = NewShop(out menuId);
            string cupName = Unique("杯"), potName = Unique("壶");
            long cup = NewProduct(classId, menuId, cupName, 12.5m), pot = NewProduct(classId, menuId, potName, 30m);
            // One cup and one pot: 12.50 + 30.00 = 42.50.
            var b = site.NewBrowser().Get("/Cart.aspx?id=" + cup + "&Language=0").Get("/Cart.aspx?id=" + pot + "&Language=0");
            Assert.Equal("总价：￥42.50", Span(b, "Gross"));

            // The quantity box's posted name is the row's UpdateButton name with its last part
            // swapped, because both share the row's naming prefix.
            string potQuantity = RowButton(b, potName, "UpdateButton").Replace("UpdateButton", "GoodsNum");
            // Setting the pot's quantity to 3 gives 12.50 + 3 × 30.00 = 102.50.
            b.Post(new Dictionary<string, string> { { potQuantity, "3" } }, RowButton(b, potName, "UpdateButton"));
            Assert.Equal("总价：￥102.50", Span(b, "Gross"));
            Assert.Equal("3", b.Value(RowButton(b, potName, "UpdateButton").Replace("UpdateButton", "GoodsNum")));
            // a quantity that is not a number changes nothing
            b.Post(new Dictionary<string, string> { { potQuantity, "x" } }, RowButton(b, potName, "UpdateButton"));
            Assert.Equal("总价：￥102.50", Span(b, "Gross"));

            b.Post(button: RowButton(b, cupName, "DeleteButton"));
            // Deleting the cup leaves 3 × 30.00 = 90.00.
            Assert.Equal("总价：￥90.00", Span(b, "Gross"));
            Assert.DoesNotContain(cupName, b.Text);
            // quantity 0 takes the line out
            b.Post(new Dictionary<string, string> { { RowButton(b, potName, "UpdateButton").Replace("UpdateButton", "GoodsNum"), "0" } }, RowButton(b, potName, "UpdateButton"));
            Assert.Contains("购物车是空的", b.Text);
        }

        [Fact]
        public void ChoosingAnotherDeliveryReplacesTheFeeInTheTotal()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            long product = NewProduct(classId, menuId, Unique("壶"), 30m);
            // An extra delivery method costing 25 for this menu. Its id and fee make up the id|fee
            // radio value posted below.
            long fast = (long)site.Sql("insert into Delivery (DeliveryName,DeliveryMoney,DeliveryContent,MenuId,SiteLanguage) values (@p0,25,'',@p1,0); select last_insert_rowid()", Unique("快"), menuId);
            string member = NewMember(out memberId);
            var b = site.NewBrowser().Get("/Cart.aspx?id=" + product + "&Language=0").Get("/Order.aspx?Language=0");
            MemberSignIn(b, member);
            b.Post(new Dictionary<string, string> { { "Delivery", "1|10" } }, eventTarget: "DeliverySubmitButton");
            Assert.Equal("￥40.00", Span(b, "Gross"));
            // The chosen radio is rendered checked after the postback.
            Assert.Matches("value=\"1\\|10\" checked", b.Html);
            b.Post(new Dictionary<string, string> { { "Delivery", fast + "|25" } }, eventTarget: "DeliverySubmitButton");
            // Switching replaces the fee rather than adding to it: 30.00 + 25.00 = 55.00, not 30 +
            // 10 + 25 = 65.00.
            Assert.Equal("￥55.00", Span(b, "Gross"));
            b.Post(new Dictionary<string, string> { { "Payment", "1" }, { "DeliverySubmitHiddenField", "1" } }, "SubmitButton");
            // The stored total and DeliveryId follow the last choice.
            Assert.Equal("55.00", site.Sql("select TotalPrices from orderTable where MemberId=@p0 and DeliveryId=@p1", memberId, fast));
        }

        [Fact]
        public void DeliveryFeeComesFromTheDeliveryMethodNotThePostedValue()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            string member = NewMember(out memberId);
            var b = site.NewBrowser().Get("/Cart.aspx?id=" + NewProduct(classId, menuId, Unique("壶"), 30m) + "&Language=0").Get("/Order.aspx?Language=0");
            MemberSignIn(b, member);
            b.Post(new Dictionary<string, string> { { "Delivery", "1|0" } }, eventTarget: "DeliverySubmitButton");
            // The posted fee 0 is ignored, and method 1's stored fee of 10 gives 30.00 + 10.00 =
            // 40.00.
            Assert.Equal("￥40.00", Span(b, "Gross"));
            b.Post(new Dictionary<string, string> { { "Delivery", "1|10" }, { "OldDeliveryMoney", "100" } }, eventTarget: "DeliverySubmitButton");
            // An extra OldDeliveryMoney field of 100 does not change the total either.
            Assert.Equal("￥40.00", Span(b, "Gross"));
        }

        [Fact]
        public void MemberCannotOpenOrChangeAnotherMembersOrder()
        {
            long menuId, classId = NewShop(out menuId), memberId, otherId;
            long product = NewProduct(classId, menuId, Unique("椅"), 30m);
            string member = NewMember(out memberId), orderNum, otherNum, secret = Unique("他人");
            NewMember(out otherId);
            long own = NewOrder(memberId, product, 0, out orderNum), other = NewOrder(otherId, product, 0, out otherNum);
            // The other member's order gets a unique consignee name, so any sign of it on the page
            // can be detected.
            site.Sql("update orderTable set ConsigneeName=@p0 where OrderId=@p1", secret, other);
            var b = site.NewBrowser().Get("/MemberOrderDetail.aspx?id=" + other + "&Language=0");
            MemberSignIn(b, member);
            // Signed in as the first member, the page for the other member's order must not show
            // that name.
            Assert.DoesNotContain(secret, b.Text);

            b.Get("/MemberOrderDetail.aspx?id=" + own + "&Language=0");
            // These posts come from the member's own order page with OrderId pointing at the other
            // order. Neither confirming payment nor cancelling may change that order.
            b.Post(new Dictionary<string, string> { { "OrderId", other.ToString() } }, "ControlButton1");
            Assert.Equal(0, site.Sql("select PurchaserState from orderTable where OrderId=@p0", other));
            b.Post(new Dictionary<string, string> { { "OrderId", other.ToString() } }, "ControlButton0");
            Assert.Equal(1L, site.Sql("select count(*) from orderTable where OrderId=@p0", other));
            // an order received meanwhile (page opened before) is no longer cancelled
            b.Get("/MemberOrderDetail.aspx?id=" + own + "&Language=0");
            // The state is changed in the database after the page was loaded, so the cancel post
            // has to go by the stored state at post time.
            site.Sql("update orderTable set PurchaserState=2 where OrderId=@p0", own);
            b.Post(button: "ControlButton0");
            Assert.Equal(1L, site.Sql("select count(*) from orderTable where OrderId=@p0", own));
        }

        [Fact]
        public void EmptyCartAndCheckoutWithoutChoices()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            string member = NewMember(out memberId);
            // id=0 adds nothing, and the empty cart still renders the total as 0.00.
            var b = site.NewBrowser().Get("/Cart.aspx?id=0&Language=0");
            Assert.Contains("购物车是空的", b.Text);
            Assert.Equal("总价：￥0.00", Span(b, "Gross"));
            // Without an id, the page also shows the empty cart.
            Assert.Contains("购物车是空的", b.Get("/Cart.aspx?Language=0").Text);
            // Posting CharButton on a cart holding one product leaves it empty.
            b.Get("/Cart.aspx?id=" + NewProduct(classId, menuId, Unique("杯"), 5m) + "&Language=0").Post(button: "CharButton");
            Assert.Contains("购物车是空的", b.Text);

            // the order page lists no goods for an empty cart, and sends nothing until delivery and payment are chosen
            b.Get("/Order.aspx?Language=0");
            MemberSignIn(b, member);
            // The order page lists no goods, so the total is 0.00.
            Assert.Equal("￥0.00", Span(b, "Gross"));
            // Submitting without a delivery or payment choice shows both prompts and writes no
            // order.
            b.Post(new Dictionary<string, string> { { "DeliverySubmitHiddenField", "1" } }, "SubmitButton");
            Assert.Contains("请选择配送方式", b.Text);
            Assert.Contains("请选择支付方式", b.Text);
            Assert.Equal(0L, site.Sql("select count(*) from orderTable where MemberId=@p0", memberId));
        }
    

        [Fact]
        public void AManagerWithoutTheOrderRightCannotProcessAnOrder()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            NewMember(out memberId);
            string orderNum;
            long orderId = NewOrder(memberId, NewProduct(classId, menuId, Unique("柜"), 9m), 0, out orderNum);
            // ManagerWith is given an empty rights string. Each order action is posted with EditId
            // set straight to the order, without opening it through the grid.
            var b = ManagerWith(site, "").Get("/manage/OrderList.aspx?MenuId=" + menuId);
            foreach (string button in new[] { "Button1", "Button2", "Button3", "Button0" })
                b.Post(new Dictionary<string, string> { { "EditId", orderId.ToString() } }, button);
            // The state must still be 0. A cancel that went through would have deleted the row and
            // made this read fail.
            Assert.Equal(0, site.Sql("select BargainorState from orderTable where OrderId=@p0", orderId));
        }

        [Fact]
        public void AManagerWithoutTheShopRightChangesNoPaymentOrDeliveryMethod()
        {
            long menuId;
            NewShop(out menuId);
            string pay = Unique("网银"), del = Unique("顺丰");
            // Both rows are inserted without IsDel, and the final checks count them with IsDel=0,
            // so they rely on the column's default.
            site.Sql("insert into Payment(PaymentName,MenuId,SiteLanguage) values(@p0,@p1,0)", pay, menuId);
            site.Sql("insert into Delivery(DeliveryName,DeliveryMoney,MenuId,SiteLanguage) values(@p0,5,@p1,0)", del, menuId);
            var b = ManagerWith(site, "").Get("/manage/PaymentConfig.aspx?MenuId=" + menuId);
            // Delete and save are tried on both pages. Only the last post's message is checked,
            // but both tables are.
            b.Post(button: RowButton(b, pay, "DelBt"));
            b.Post(new Dictionary<string, string> { { "PaymentName", pay } }, "Save");
            // The receiver b.Get(...) is evaluated before the argument, so RowButton reads the
            // delivery page that was just loaded.
            b.Get("/manage/DeliveryConfig.aspx?MenuId=" + menuId).Post(button: RowButton(b, del, "DelBt"));
            b.Post(new Dictionary<string, string> { { "DeliveryName", del }, { "DeliveryMoney", "1" } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from Payment where PaymentName=@p0 and IsDel=0", pay));
            Assert.Equal(1L, site.Sql("select count(*) from Delivery where DeliveryName=@p0 and IsDel=0", del));
        }

        [Fact]
        public void MarkupTypedIntoTheConsigneeFieldsShowsAsText()
        {
            long menuId, classId = NewShop(out menuId), memberId;
            NewMember(out memberId);
            string orderNum;
            long orderId = NewOrder(memberId, NewProduct(classId, menuId, Unique("柜"), 9m), 0, out orderNum);
            // Markup goes into both fields, and the remark also gets a CRLF.
            site.Sql("update orderTable set ConsigneeName='<b>名</b>', ConsigneeRemark=@p1 where OrderId=@p0", orderId, "<i>上午</i>\r\n送");
            var admin = site.Admin().Get("/manage/OrderList.aspx?MenuId=" + menuId);
            admin.Post(button: RowButton(admin, orderNum, "DisposalBt"));
            // The name is shown HTML-encoded. The remark is encoded too, and its line break is
            // shown as <br />.
            Assert.Equal("&lt;b&gt;名&lt;/b&gt;", Span(admin, "ConsigneeName"));
            Assert.Contains("&lt;i&gt;上午&lt;/i&gt;<br />送", admin.Html);
        }
}
}
