/*
 * Drives the manager sign-in pages through a browser against the shared site and checks where each
 * request lands and what it leaves in the database. The tests cover a good sign-in, a wrong code
 * or password, a signed-out visitor being sent to the sign-in page and back, and the desktop's
 * language switch, cache clear and sign-out. The "site" collection gives every class in it the
 * same SiteFixture, so all of them work on one served copy and one database.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Site.Tests
{
    [Collection("site")]
    public class SignInTests
    {
        readonly SiteFixture site;
        public SignInTests(SiteFixture site) { this.site = site; }

        [Fact]
        public void AdminSignsInAndSeesTheDesktop()
        {
            var b = site.NewBrowser().SignIn();
            Assert.EndsWith("/manage/Default.aspx", b.Url.AbsolutePath);
            Assert.Contains("admin&nbsp;您好", b.Html);
            // The login-count element must show a first digit from 1 to 9, so a zero or empty
            // count fails; the pattern skips the element's attributes up to its closing '>'.
            Assert.Matches("LoginCount\"[^>]*>[1-9]", b.Html);
            Assert.Contains((string)site.Sql("select PenName from manager where ManagerName='admin'"), b.Text);
            // Signing in must have written at least one log row for admin; SQLite returns count(*)
            // as a long, hence the cast.
            Assert.True((long)site.Sql("select count(*) from log where ManagerName='admin'") > 0);
        }

        [Fact]
        public void WrongCodeOrPasswordSignsNobodyIn()
        {
            // The default password is left as it is, so the code is the only fault and the page
            // must show the wrong-code message.
            var b = site.NewBrowser().SignIn(code: "9999");
            Assert.Contains("验证码错误", b.Html);
            b.SignIn(password: "wrong");
            Assert.Contains("用户或密码错误", b.Html);
            // Neither failed try may leave a session: the desktop must still send the browser back
            // to the sign-in page.
            b.Get("/manage/Default.aspx");
            Assert.EndsWith("/manage/Login.aspx", b.Url.AbsolutePath);
            // a code serves one try: after a wrong password the same code no longer signs in
            var form = new Dictionary<string, string> { { "UserName", "admin" }, { "Password", "wrong" }, { "Code", Captcha.Read(b.Bytes("/manage/Code.aspx")) } };
            b.Post(form, "LoginBt");
            Assert.Contains("用户或密码错误", b.Html);
            // With the password corrected, the same code now fails as a wrong code, which shows
            // the earlier post used it up.
            form["Password"] = "admin888";
            b.Post(form, "LoginBt");
            Assert.Contains("验证码错误", b.Html);
            Assert.EndsWith("/manage/Login.aspx", b.Url.AbsolutePath);
        }

        [Fact]
        public void SignedOutVisitorIsSentToSignInAndBack()
        {
            var b = site.NewBrowser().Get("/manage/Desktop.aspx");
            Assert.EndsWith("/manage/Login.aspx", b.Url.AbsolutePath);
            b.SignIn();
            Assert.EndsWith("/manage/Desktop.aspx", b.Url.AbsolutePath);
            // the gate runs before the page's own code, which needs a MenuId
            b = site.NewBrowser().Get("/manage/Article.aspx");
            // Article.aspx without a MenuId must still be redirected rather than failing, and
            // after signing in the browser comes back to it.
            Assert.EndsWith("/manage/Login.aspx", b.Url.AbsolutePath);
            b.SignIn();
            Assert.EndsWith("/manage/Article.aspx", b.Url.AbsolutePath);
        }

        [Fact]
        public void LanguageSwitchClearCacheAndLogOut()
        {
            var b = site.Admin();
            // Posting back with the language list as event target switches the site language to 1
            // and keeps the browser on the desktop.
            b.Post(new Dictionary<string, string> { { "SiteLanguageList", "1" } }, eventTarget: "SiteLanguageList");
            Assert.EndsWith("/manage/Desktop.aspx", b.Url.AbsolutePath);
            Assert.Equal("1", b.Value("SiteLanguageList"));

            // The file is deleted first so that its presence afterwards can only come from the
            // cache button's write.
            string stamp = Path.Combine(site.SiteDir, "App_Data", "HTMLUpdateTime.txt");
            File.Delete(stamp);
            b.Post(button: "ClearCacheButton");
            Assert.True(File.Exists(stamp));
            Assert.Contains("成功", b.Html);

            b.Post(eventTarget: "LoginOut");
            Assert.EndsWith("/manage/Login.aspx", b.Url.AbsolutePath);
            // After LoginOut the desktop redirects again, so the session has ended.
            b.Get("/manage/Default.aspx");
            Assert.EndsWith("/manage/Login.aspx", b.Url.AbsolutePath);
        }
    }
}
