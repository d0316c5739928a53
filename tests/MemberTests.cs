/*
 * These tests exercise the public member features: registration with a captcha, sign-in through
 * the page box and the `WS_Member.asmx` JSON service, profile and password editing, and
 * members-only articles. Members are seeded directly with `NewMember`, which stores the MD5 of the
 * password as the site expects, and every outcome is checked both in the page text and in the
 * `member` table. `Register` and `SignInWithBox` fill the generated form field names via
 * `b.NameOf` and click the named button. The nested `Service` class keeps its own cookie session,
 * so a sign-in made with `Login` holds for the later `Validate`, `Out` and page requests.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    [Collection("site")]
    public class MemberTests
    {
        readonly SiteFixture site;
        public MemberTests(SiteFixture site) { this.site = site; }



        /// <summary>A member row in the given group (default: the registered group of language 0).</summary>
        string NewMember(string password, long roleId = 2)
        {
            // The password is stored as `Md5(password)`, so a sign-in with the plain text must
            // match this hash.
            string name = Unique("m");
            site.Sql("insert into member (MemberName, Password, FullName, Sex, Email, Tel, Address, RoleId) values (@p0, @p1, '张三', 1, 'a@b.cn', '123', '北京', @p2)",
                name, Md5(password), roleId);
            return name;
        }

        /// <summary>Fills the registration form of the browser's page and clicks the button.</summary>
        static Browser Register(Browser b, string name, string code)
        {
            // The member name and password fields sit inside a content placeholder, so their
            // posted names come from `b.NameOf`; the other fields are posted by their plain names.
            return b.Post(new Dictionary<string, string> { { b.NameOf("DetailContent$MemberName"), name }, { b.NameOf("DetailContent$Password"), "secret1" },
                { "FullName", "李四" }, { "SexList", "false" }, { "Email", "li@example.cn" }, { "Tel", "010-1234" }, { "Fax", "" },
                { "Address", "上海" }, { "QQ", "12345" }, { "Msn", "li@msn.cn" }, { "Code", code } }, "RegButton");
        }

        static Browser SignInWithBox(Browser b, string name, string password)
        {
            // Posts the sign-in box that the master page shows on every page, so it works from
            // whatever page the browser is on.
            return b.Post(new Dictionary<string, string> { { b.NameOf("MasterMemberLogin$MemberName"), name }, { b.NameOf("MasterMemberLogin$Password"), password } },
                "MasterMemberLogin$LoginBt");
        }

        [Fact]
        public void VisitorRegistersAndIsSignedInAsAMemberOfTheRegistrationGroup()
        {
            string name = Unique("m");
            var b = site.NewBrowser().Get("/Register.aspx?Language=0");
            Assert.Contains("请遵守国家法律法规", b.Html);
            // The captcha image is fetched with the same browser `b`, so it belongs to the same
            // session as the registration form, and `Captcha.Read` turns the image into the code
            // to post.
            Register(b, name, Captcha.Read(b.Bytes("/manage/Code.aspx")));
            Assert.Contains("注册成功，您已登录。", b.Text);
            Assert.Contains("欢迎您， <b>" + name + "</b>", b.Html);
            // The row is found only when the stored password equals `Md5("secret1")`; the
            // remaining columns show that SexList "false" is stored as 0, the language as 0 and
            // the group as 2.
            Assert.Equal("李四|0|li@example.cn|010-1234|上海|12345|li@msn.cn|0|2", site.Sql(
                "select FullName||'|'||Sex||'|'||Email||'|'||Tel||'|'||Address||'|'||QQ||'|'||Msn||'|'||SiteLanguage||'|'||RoleId from member where MemberName=@p0 and Password=@p1",
                name, Md5("secret1")));
        }

        [Fact]
        public void RegistrationRefusesATakenOrMalformedName()
        {
            string taken = NewMember("pw");
            var b = site.NewBrowser().Get("/Register.aspx?Language=0");
            // Three names are tried: one already taken, one with an upper-case letter and one with
            // a hyphen, and the test expects the same "用户名已被使用" refusal for all three.
            foreach (string name in new[] { taken, "Upper" + Unique("m"), "a-b" + Unique("m") })
            {
                // A new captcha is read on each pass, so a refusal cannot come from a stale code.
                Register(b, name, Captcha.Read(b.Bytes("/manage/Code.aspx")));
                Assert.Contains("用户名已被使用", b.Text);
                Assert.DoesNotContain("注册成功，您已登录。", b.Text);
            }
            // After all three attempts, the taken name still has exactly one row, with its seeded
            // full name.
            Assert.Equal(1L, site.Sql("select count(*) from member where MemberName=@p0", taken));
            Assert.Equal("张三", site.Sql("select FullName from member where MemberName=@p0", taken));
        }

        [Fact]
        public void RegistrationRefusesAWrongCode()
        {
            string name = Unique("m");
            var b = site.NewBrowser().Get("/Register.aspx?Language=0");
            string code = Captcha.Read(b.Bytes("/manage/Code.aspx"));
            // Posts a code that surely differs from the real one: "4321" when the image reads
            // "1234", otherwise "1234".
            Register(b, name, code == "1234" ? "4321" : "1234");
            Assert.Contains("验证码错误", b.Text);
            Assert.Equal(0L, site.Sql("select count(*) from member where MemberName=@p0", name));
        }

        // A browser session calling the member web service as the page script does (JSON; the session cookie is kept).
        class Service
        {
            /// <summary>
            /// The cookie container keeps the session cookie that `Login` receives and sends it
            /// again on every later `Call` or `Page`.
            /// </summary>
            public readonly HttpClient Http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
            readonly string url;
            public Service(SiteFixture site) { url = site.BaseUrl; }

            public string Call(string method, string json = "{}")
            {
                // The method name is appended to the service path, as the page script calls it;
                // the body is JSON sent with an application/json content type.
                var r = Http.PostAsync(url + "/WS_Member.asmx/" + method, new StringContent(json, Encoding.UTF8, "application/json")).Result;
                // Every call must answer 200, so a service error fails the test here and not later
                // at a string comparison.
                Assert.Equal(HttpStatusCode.OK, r.StatusCode);
                return r.Content.ReadAsStringAsync().Result;
            }
            public string Login(string name, string password) { return Call("Login", "{\"memberName\":\"" + name + "\",\"password\":\"" + password + "\"}"); }
            public string Page(string path) { return Http.GetStringAsync(url + path).Result; }
        }

        [Fact]
        public void MemberSignsInAndOutThroughTheWebService()
        {
            string name = NewMember("pw2");
            var s = new Service(site);
            // Signed out, `Validate` answers the string "null" inside the "d" wrapper, not a JSON
            // null.
            Assert.Equal("{\"d\":\"null\"}", s.Call("Validate"));
            Assert.Equal("{\"d\":true}", s.Login(name, "pw2"));
            Assert.Equal("{\"d\":\"" + name + "\"}", s.Call("Validate"));
            // The home page fetched with the same cookies shows the member's name, so the service
            // sign-in also holds for ordinary pages.
            Assert.Contains(name, s.Page("/Index.aspx?Language=0"));
            s.Call("Out");
            Assert.Equal("{\"d\":\"null\"}", s.Call("Validate"));
            Assert.DoesNotContain(name, s.Page("/Index.aspx?Language=0"));
        }

        [Fact]
        public void WrongPasswordIsRefusedByTheBoxAndTheWebService()
        {
            string name = NewMember("right");
            var b = SignInWithBox(site.NewBrowser().Get("/Index.aspx?Language=0"), name, "wrong");
            Assert.Contains("用户名或密码错误", b.Text);
            Assert.DoesNotContain("欢迎您", b.Text);
            var s = new Service(site);
            // The service reports a failed sign-in as false, and `Validate` below shows no session
            // was started.
            Assert.Equal("{\"d\":false}", s.Login(name, "wrong"));
            Assert.Equal("{\"d\":\"null\"}", s.Call("Validate"));
        }

        [Fact]
        public void MemberEditsTheProfileAndPasswordAndSignsOutFromTheMemberMenu()
        {
            var b = site.NewBrowser().Get("/MemberEdit.aspx?Language=0");
            // A guest asking for the edit page is redirected to the home page of the same
            // language.
            Assert.EndsWith("/Index.aspx?Language=0", b.Url.PathAndQuery);

            string name = NewMember("old");
            SignInWithBox(b, name, "old");
            b.Get("/MemberEdit.aspx?Language=0");
            Assert.Contains(name, b.Text);
            Assert.Equal("张三", b.Value("FullName"));
            Assert.Equal("true", b.Value("SexList"));
            b.Post(new Dictionary<string, string> { { "FullName", "王五" }, { "SexList", "false" }, { "Email", "wang@example.cn" }, { "Tel", "555" },
                { "Fax", "666" }, { "Address", "广州" }, { "QQ", "888" }, { "Msn", "w@msn.cn" } }, "SaveButton");
            Assert.Contains("资料已保存", b.Text);
            // Password is not among the posted fields, so it must keep `Md5("old")`; Sex "false"
            // is stored as 0.
            Assert.Equal("王五|0|wang@example.cn|555|666|广州|888|w@msn.cn|" + Md5("old"), site.Sql(
                "select FullName||'|'||Sex||'|'||Email||'|'||Tel||'|'||Fax||'|'||Address||'|'||QQ||'|'||Msn||'|'||Password from member where MemberName=@p0", name));

            // Only the password is posted on this second save, and the stored value becomes
            // `Md5("new")`.
            b.Post(new Dictionary<string, string> { { b.NameOf("DetailContent$Password"), "new" } }, "SaveButton");
            Assert.Equal(Md5("new"), site.Sql("select Password from member where MemberName=@p0", name));

            // Clicking the menu's link signs the member out and sends the browser back to the home
            // page.
            b.Post(eventTarget: b.NameOf("MemberControlMenu1$EditLinkButton"));
            Assert.EndsWith("/Index.aspx?Language=0", b.Url.PathAndQuery);
            Assert.DoesNotContain("欢迎您", b.Text);
            Assert.Contains("欢迎您， <b>" + name + "</b>", SignInWithBox(b, name, "new").Html);
        }

        [Fact]
        public void MembersOnlyArticleIsShownOnlyWhileAMemberWhoseGroupHoldsTheRightIsSignedIn()
        {
            string menuFile = Unique("m"), title = Unique("m"), group = Unique("m");
            // The menu has Attributer 1 and Encrypt 1, and the article class and article below
            // hang on it.
            site.Sql("insert into menu (MenuName, FileName, Attributer, SiteLanguage, Encrypt, Show, Location, Target, OrderId, Href) values ('会员专区', @p0, 1, 0, 1, 1, 1, '_self', 0, '')", menuFile);
            long menuId = (long)site.Sql("select MenuId from menu where FileName=@p0", menuFile);
            site.Sql("insert into ArticleClass (MenuId, ParentId, ClassName, FileName, OrderId, SiteLanguage) values (@p0, 0, '会员专区', @p1, 0, 0)", menuId, menuFile);
            long classId = (long)site.Sql("select ArticleClassId from ArticleClass where FileName=@p0", menuFile);
            site.Sql("insert into Article (ArticleClassId, Title, Author, ArticleContent, MenuId, SiteLanguage) values (@p0, @p1, 'a', '<p>内部</p>', @p2, 0)", classId, title, menuId);
            long id = (long)site.Sql("select ArticleId from Article where Title=@p0", title);
            // The group's RoleList grants the `_a` and `_b` rights on this class, in the same
            // `1_<id>_<letter>,` form the admin page stores.
            site.Sql("insert into memberRole (Title, SiteLanguage, RoleList) values (@p0, 0, @p1)", group, "1_" + classId + "_a,1_" + classId + "_b,");
            // The second member gets the default group 2, which holds no right on the class.
            string withRight = NewMember("pw", (long)site.Sql("select RoleId from memberRole where Title=@p0", group)), withoutRight = NewMember("pw");
            string detail = "/ArticleDetail.aspx?FileName=" + menuFile + "&Id=" + id + "&Language=0";

            var guest = site.NewBrowser().Get(detail);
            Assert.Contains("请先登录", guest.Text);
            Assert.DoesNotContain("<p>内部</p>", guest.Html);

            // Signed in through the master box on the detail page, this member is welcomed but
            // still asked to sign in, because the group lacks the right.
            var other = SignInWithBox(site.NewBrowser().Get(detail), withoutRight, "pw");
            Assert.Contains("欢迎您， <b>" + withoutRight + "</b>", other.Html);
            Assert.Contains("请先登录", other.Text);
            Assert.DoesNotContain("<p>内部</p>", other.Html);

            var member = site.NewBrowser().Get(detail);
            // This member signs in through the page's own `MemberLogin1` box, and the article body
            // then appears.
            member.Post(new Dictionary<string, string> { { member.NameOf("MemberLogin1$MemberName"), withRight }, { member.NameOf("MemberLogin1$Password"), "pw" } }, "MemberLogin1$LoginBt");
            Assert.Contains("<p>内部</p>", member.Html);
            Assert.DoesNotContain("请先登录", member.Text);
            // Signing out through the master box's out link hides the article body again.
            member.Post(eventTarget: member.NameOf("MasterMemberLogin$OutLinkButton"));
            Assert.Contains("请先登录", member.Text);
            Assert.DoesNotContain("<p>内部</p>", member.Html);
        }
    }
}
