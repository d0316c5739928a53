/*
 * Drives the site's message-board pages end to end through Browser sessions and checks the outcome
 * in the database through SiteFixture.Sql. Board creates a kind-4 menu on Menu.aspx as the admin
 * and reads its MenuId back. PhoneBoard then writes a one-field form straight into MessageConfig,
 * and AddMessage and NewMember seed rows directly, so each test starts from known data. The tests
 * cover configuring fields, visitor posting with server-side checks, auditing and answering, the
 * secrecy levels of the public list, a member's own messages, and changes refused to managers
 * lacking rights. Lookups go by generated names, which keeps each test's rows apart only while
 * those names differ.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    /// <summary>
    /// Every class in the "site" collection shares one SiteFixture, and xUnit runs tests of one
    /// collection one after another, so database state carries from test to test.
    /// </summary>
    [Collection("site")]
    public class GuestbookTests
    {
        /// <summary>
        /// The shared fixture supplies admin and fresh browser sessions and direct SQL against the
        /// site's database.
        /// </summary>
        readonly SiteFixture site;
        public GuestbookTests(SiteFixture site) { this.site = site; }

        /// <summary>A new message-board menu (kind 4) added on Menu.aspx; returns its MenuId and FileName.</summary>
        string Board(Browser admin, out string fileName)
        {
            // The generated name serves as the menu's FileName and, behind the 留言 prefix, as its
            // MenuName, which later tests look for in page text.
            fileName = Unique("gb");
            // FileName is posted under its full container-qualified name while the other fields
            // use short names. AttributerList 4 picks the message-board kind, and "Add" is the
            // button pressed.
            admin.Get("/manage/Menu.aspx").Post(new Dictionary<string, string> {
                { "MenuName", "留言" + fileName }, { "ctl00$ContentPlaceHolder1$FileName", fileName }, { "OrderId", "6" },
                { "LocationList", "1" }, { "AttributerList", "4" }, { "Href", "" } }, "Add");
            // The new MenuId is found by FileName, so Board depends on FileName being distinct. It
            // is returned as a string because callers build query strings from it.
            return site.Sql("select MenuId from menu where FileName=@p0", fileName).ToString();
        }

        /// <summary>A board whose form has one required field "手机" checked by a mobile-number pattern.</summary>
        string PhoneBoard(out string fileName, int secrecy = 0)
        {
            // The admin test reads FieldNum 0 for a new board, so Board leaves a MessageConfig row
            // for the menu. The update below matches that row by MenuId.
            string menuId = Board(site.Admin(), out fileName);
            // The form is written straight into MessageConfig: one required field 手机 with a
            // pattern for 11 digits starting with 1 and then 3 to 9. For example, 13912345678
            // passes and 12345 fails. Secrecy defaults to 0 and is bound as @p1.
            site.Sql("update MessageConfig set FieldNum=1, Secrecy=@p1, Field0='手机', Required0=1, RegularExpression0='^1[3-9]\\d{9}$', " +
                "RegularExpressionMsg0='手机号码不正确' where MenuId=@p0", int.Parse(menuId), secrecy);
            return menuId;
        }

        string AddMessage(string menuId, string title, int memberId = 0, bool audited = false, string answer = "")
        {
            site.Sql("insert into Message (MenuId,Title,MessageContent,AddIp,Answer,MemberId,Field0,IsAnswer,IsAuditing) values (@p0,@p1,'内容',@p2,@p3,@p4,'13900000000',@p5,@p6)",
                int.Parse(menuId), title, "127.0.0.1", answer, memberId, answer != "", audited);
            return site.Sql("select MessageId from Message where Title=@p0", title).ToString();
        }


        /// <summary>
        /// Inserts a member with RoleId 2 and language 0 whose Password column holds Md5 of pw1234,
        /// the text later typed at the login form. Returns the member name and passes out the new
        /// MemberId as a string.
        /// </summary>
        string NewMember(out string id)
        {
            string name = Unique("m");
            site.Sql("insert into member (MemberName,Password,FullName,RoleId,SiteLanguage) values (@p0,@p1,'王五',2,0)", name, Md5("pw1234"));
            id = site.Sql("select MemberId from member where MemberName=@p0", name).ToString();
            return name;
        }

        /// <summary>The full name of the button <paramref name="button"/> in the grid row that shows <paramref name="text"/>.</summary>
        static string RowButton(Browser b, string text, string button)
        {
            // Scans each <tr>…</tr> lazily across line breaks. In the first row that contains the
            // text, it captures the name attribute ending in $ plus the button suffix, for example
            // a name ending in $EditBt. If that row has no such button, the group is empty and ""
            // is returned instead of throwing.
            foreach (Match row in Regex.Matches(b.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline))
                if (row.Value.Contains(text))
                    return Regex.Match(row.Value, "name=\"([^\"]*\\$" + button + ")\"").Groups[1].Value;
            // Reached only when no row contains the text, so a missing row fails the test here
            // instead of surfacing later as an empty post.
            throw new Exception("no row with " + text);
        }

        [Fact]
        public void AdminConfiguresARequiredFieldWithAPattern()
        {
            var b = site.Admin();
            string file, menuId = Board(b, out file);
            b.Get("/manage/Message.aspx?MenuId=" + menuId);
            // A new board starts with no fields configured.
            Assert.Equal("0", b.Value("FieldNum"));
            Assert.Contains("留言" + file, b.Text);

            // picking the preset "数字" in the popup list fills the pattern box
            b.Post(new Dictionary<string, string> { { "RadioButtonList0", "^[0-9]+$" } });
            Assert.Equal("^[0-9]+$", b.Value("RegularExpression0"));

            // every shown field needs a name: nothing is saved while one is empty
            var form = new Dictionary<string, string> { { "FieldNum", "2" }, { "Secrecy", "1" }, { "Field0", "电话" }, { "Required0", "on" },
                { "RegularExpressionMsg0", "请填写数字" }, { "Field1", "" } };
            b.Post(form, "Save");
            Assert.Contains("请填写每个字段的名称", b.Html);
            Assert.Equal("0", site.Sql("select FieldNum from MessageConfig where MenuId=@p0", int.Parse(menuId)).ToString());

            // Naming the second field is the only change, so the same form now saves.
            form["Field1"] = "QQ";
            b.Post(form, "Save");
            Assert.Contains("配置更新成功！", b.Html);
            // The concatenation traces every saved column: FieldNum 2, Secrecy 1, Field0 电话, and
            // Required0 1 from the posted "on". After those come the pattern kept from the earlier
            // preset postback, the message, Field1 QQ, Required1 0 because it was not posted, and
            // an empty Field2 beyond FieldNum.
            Assert.Equal("2|1|电话|1|^[0-9]+$|请填写数字|QQ|0|", site.Sql("select FieldNum||'|'||Secrecy||'|'||Field0||'|'||Required0||'|'||RegularExpression0||'|'||" +
                "RegularExpressionMsg0||'|'||Field1||'|'||Required1||'|'||Field2 from MessageConfig where MenuId=@p0", int.Parse(menuId)));

            // A fresh GET shows that the saved values load back into the controls, with the
            // required flag rendered as a checked box.
            b.Get("/manage/Message.aspx?MenuId=" + menuId);
            Assert.Equal("电话", b.Value("Field0"));
            Assert.Equal("on", b.Value("Required0"));
            Assert.Equal("1", b.Value("Secrecy"));
        }

        [Fact]
        public void VisitorPostsAMessageCheckedAsConfigured()
        {
            // Default secrecy 0, with the 手机 field required and pattern-checked.
            string file, menuId = PhoneBoard(out file);
            var v = site.NewBrowser().Get("/Message.aspx?FileName=" + file + "&Language=0");
            Assert.Contains("手机", v.Text);
            // 12345 fails the pattern. The CRLF in the content checks the line-break conversion
            // seen in the stored row below.
            var form = new Dictionary<string, string> { { "MessageTitle", "咨询" + file }, { "MessageContent", "第一行\r\n第二行" }, { "Field0", "12345" } };

            // the pattern and the required flag are checked on the server; nothing is stored while either fails
            v.Post(form, "SubmitButton");
            Assert.Matches("_RegularExpression0\" style=\"color:Red;\">手机号码不正确", v.Html);
            form["Field0"] = "";
            v.Post(form, "SubmitButton");
            // An empty value trips the required check instead of the pattern.
            Assert.Matches("_Required0\" style=\"color:Red;\">必须填写", v.Html);
            // Counts come back as 64-bit integers, hence 0L.
            Assert.Equal(0L, site.Sql("select count(*) from Message where MenuId=@p0", int.Parse(menuId)));

            form["Field0"] = "13912345678";
            v.Post(form, "SubmitButton");
            Assert.Contains("您的留言已经提交", v.Text);
            // The stored row shows the CRLF turned into <br />, MemberId 0 for an anonymous
            // visitor, and IsAuditing and IsAnswer both false, written as 0.
            Assert.Equal("咨询" + file + "|第一行<br />第二行|13912345678|0|0|0", site.Sql(
                "select Title||'|'||MessageContent||'|'||Field0||'|'||MemberId||'|'||IsAuditing||'|'||IsAnswer from Message where MenuId=@p0", int.Parse(menuId)));
        }

        [Fact]
        public void AdminAuditsAndAnswersAMessage()
        {
            string file, memberId, menuId = PhoneBoard(out file);
            string member = NewMember(out memberId);
            string title = "求助" + file, other = "广告" + file;
            // Only the first message belongs to the member. The second, with MemberId 0, is used
            // later for the filter and the deletion.
            string messageId = AddMessage(menuId, title, int.Parse(memberId));
            AddMessage(menuId, other);

            var b = site.Admin().Get("/manage/MessageList.aspx?MenuId=" + menuId);
            Assert.Contains(other, b.Text);
            // Opens the edit view of the member's message through its row's EditBt.
            b.Post(button: RowButton(b, title, "EditBt"));
            Assert.Contains("未审核", b.Text);
            Assert.Contains("未回复", b.Text);
            Assert.Contains("手机", b.Text);
            Assert.Contains("13900000000", b.Text);
            // A message with a MemberId links to that member's edit page.
            Assert.Contains("href=\"MemberEdit.aspx?MemberId=" + memberId + "\"", b.Html);

            // eventTarget names the control that raises the postback, as a link button does, so no
            // form fields are needed.
            b.Post(eventTarget: "AuditingLinkButton");
            Assert.Contains("审核成功！", b.Html);
            Assert.Equal(true, site.Sql("select IsAuditing from Message where MessageId=@p0", int.Parse(messageId)));
            // Un-auditing resets the flag that the previous step set.
            b.Post(eventTarget: "NoAuditingLinkButton");
            Assert.Equal(false, site.Sql("select IsAuditing from Message where MessageId=@p0", int.Parse(messageId)));

            // answering also audits
            b.Post(new Dictionary<string, string> { { "Answer", "<p>已处理</p>" } }, "Edit");
            Assert.Contains("反馈回复成功！同时被审核。", b.Html);
            // The answer HTML is stored verbatim, and both IsAnswer and IsAuditing become 1.
            Assert.Equal("<p>已处理</p>|1|1", site.Sql("select Answer||'|'||IsAnswer||'|'||IsAuditing from Message where MessageId=@p0", int.Parse(messageId)));

            // the unanswered filter leaves the answered message out; then the other one is deleted
            b.Post(new Dictionary<string, string> { { "IsAnswerList", "0" } }, "Search");
            // Matching whole <td> cells checks the grid's cells, not other text on the page.
            Assert.Contains("<td>" + other + "</td>", b.Html);
            Assert.DoesNotContain("<td>" + title + "</td>", b.Html);
            b.Post(button: RowButton(b, other, "DelBt"));
            Assert.Contains("反馈删除成功！", b.Html);
            // One row remains: the answered message.
            Assert.Equal(1L, site.Sql("select count(*) from Message where MenuId=@p0", int.Parse(menuId)));

            // the member link shows the member's details
            b.Get("/manage/MemberEdit.aspx?MemberId=" + memberId);
            Assert.Contains(member, b.Text);
            Assert.Contains("王五", b.Text);
        }

        [Fact]
        public void VisitorsReadTheBoardAsTheSecrecySettingAllows()
        {
            // Secrecy 1 is the setting under test first.
            string file, menuId = PhoneBoard(out file, 1);
            string list = "/MessageList.aspx?FileName=" + file + "&Language=0";
            // One message is audited and answered, and one is neither.
            AddMessage(menuId, "已审核" + file, audited: true, answer: "<p>欢迎再来</p>");
            AddMessage(menuId, "未审核" + file);

            var v = site.NewBrowser().Get(list);
            // With secrecy 1, only audited messages are listed, along with their answer HTML and
            // the form field value.
            Assert.Contains("已审核" + file, v.Text);
            Assert.Contains("<p>欢迎再来</p>", v.Html);
            Assert.Contains("13900000000", v.Text);
            Assert.DoesNotContain("未审核" + file, v.Text);

            // ten rows a page, newest first
            for (int i = 0; i < 10; i++) AddMessage(menuId, "新" + i + file, audited: true);
            v.Get(list);
            // Ten newer audited rows fill page one and push the older audited message to page two.
            Assert.DoesNotContain("已审核" + file, v.Text);
            Assert.Contains("新9" + file, v.Text);
            v.Get(list + "&page=2");
            Assert.Contains("已审核" + file, v.Text);

            // With secrecy 0 all twelve rows are listed, newest first: 新9 to 新0 fill page one, and
            // page two holds 未审核 and then 已审核.
            site.Sql("update MessageConfig set Secrecy=0 where MenuId=@p0", int.Parse(menuId));
            v.Get(list + "&page=2");
            Assert.Contains("未审核" + file, v.Text);

            site.Sql("update MessageConfig set Secrecy=2 where MenuId=@p0", int.Parse(menuId));
            v.Get(list);
            // "审核"+file is a substring of both original titles, so this one check shows that
            // neither is listed under secrecy 2.
            Assert.DoesNotContain("审核" + file, v.Text);
            Assert.DoesNotContain("MessageListLink", v.Html);
        }

        [Fact]
        public void MemberReadsTheirOwnMessagesWithTheAnswers()
        {
            string file, memberId, menuId = PhoneBoard(out file);
            string member = NewMember(out memberId);
            // A message under a different MemberId, offset by 1000, must stay out of this member's
            // list.
            AddMessage(menuId, "别人的" + file, int.Parse(memberId) + 1000);

            var m = site.NewBrowser().Get("/MemberMessage.aspx?Language=0");
            Assert.Contains("请先登录", m.Text);
            m.Get("/Message.aspx?FileName=" + file + "&Language=0");
            // The login fields sit inside the master page's login control and are addressed
            // through NameOf. Logging in on the board page keeps the session for the post that
            // follows.
            m.Post(new Dictionary<string, string> { { m.NameOf("MasterMemberLogin$MemberName"), member }, { m.NameOf("MasterMemberLogin$Password"), "pw1234" } },
                "MasterMemberLogin$LoginBt");
            m.Post(new Dictionary<string, string> { { "MessageTitle", "我的" + file }, { "MessageContent", "请回电" }, { "Field0", "13800000000" } }, "SubmitButton");
            Assert.Contains("您的留言已经提交", m.Text);
            // The stored MemberId is the logged-in member's id.
            Assert.Equal(memberId, site.Sql("select MemberId from Message where Title=@p0", "我的" + file).ToString());
            // The answer is set directly, without going through the admin page.
            site.Sql("update Message set Answer='<p>已回电</p>', IsAnswer=1 where Title=@p0", "我的" + file);

            m.Get("/MemberMessage.aspx?Language=0");
            Assert.Contains("我的" + file, m.Text);
            // The member's list also shows the board's menu name.
            Assert.Contains("留言" + file, m.Text);
            Assert.Contains("手机", m.Text);
            Assert.Contains("13800000000", m.Text);
            Assert.Contains("<p>已回电</p>", m.Html);
            Assert.DoesNotContain("别人的" + file, m.Text);
        }

        [Fact]
        public void FormSettingsAreSavedOnlyWithTheRightOnThatMenu()
        {
            var admin = site.Admin();
            // Two boards are created. file is overwritten by the second call, and only the second
            // board, mine, appears in the manager's rights.
            string file, menuId = Board(admin, out file), mine = Board(admin, out file);
            string sql = "select Secrecy from MessageConfig where MenuId=@p0";
            // The rights string 4_<mine>_d names only the second board, while the page opened is
            // the first board's settings.
            var b = ManagerWith(site, "4_" + mine + "_d,").Get("/manage/Message.aspx?MenuId=" + menuId);
            string id = b.Value("MessageConfigId"), before = site.Sql(sql, int.Parse(menuId)).ToString();
            // Posts whichever secrecy differs from the stored one, so any change at all would
            // show.
            b.Post(new Dictionary<string, string> { { "Secrecy", before == "2" ? "1" : "2" } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            // The second attempt posts the first board's MessageConfigId from the page for mine. A
            // save keyed by the posted id instead of the MenuId would change the first board.
            b.Get("/manage/Message.aspx?MenuId=" + mine).Post(new Dictionary<string, string> { { "MessageConfigId", id }, { "Secrecy", before == "2" ? "1" : "2" } }, "Save");
            Assert.Equal(before, site.Sql(sql, int.Parse(menuId)).ToString());
        }

        [Fact]
        public void AManagerWithoutTheBoardRightsChangesNoMessage()
        {
            string file, menuId = PhoneBoard(out file), title = "求助" + file;
            string messageId = AddMessage(menuId, title);
            // An empty rights list. Edit, answer and delete are all attempted before the single
            // check.
            var b = ManagerWith(site, "").Get("/manage/MessageList.aspx?MenuId=" + menuId);
            b.Post(button: RowButton(b, title, "EditBt"));
            b.Post(new Dictionary<string, string> { { "Answer", "答" } }, "Edit");
            b.Post(button: RowButton(b, title, "DelBt"));
            // The message is untouched: an empty answer and both flags still 0.
            Assert.Equal("|0|0", site.Sql("select Answer||'|'||IsAnswer||'|'||IsAuditing from Message where MessageId=@p0", int.Parse(messageId)));
        }
    }
}
