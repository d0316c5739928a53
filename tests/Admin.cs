using System.Collections.Generic;

namespace Site.Tests
{
    public static class AdminExtensions
    {
        /// <summary>Signs in at manage/Login.aspx with the code read from Code.aspx; the browser ends where the site sends it.</summary>
        public static Browser SignIn(this Browser b, string user = "admin", string password = "admin888", string code = null)
        {
            if (b.Url == null || !b.Url.AbsolutePath.EndsWith("/manage/Login.aspx")) b.Get("/manage/Login.aspx");
            string read = Captcha.Read(b.Bytes("/manage/Code.aspx"));
            return b.Post(new Dictionary<string, string> { { "UserName", user }, { "Password", password }, { "Code", code ?? read } }, "LoginBt");
        }

        public static Browser Admin(this SiteFixture site) { return site.NewBrowser().SignIn(); }
    }
}
