using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>Helpers the test classes share (brought in with `using static Site.Tests.TestData;`).</summary>
    public static class TestData
    {
        /// <summary>A name no other test uses: the tests share one database.</summary>
        public static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 10); }

        /// <summary>Upper-case hex MD5 of the UTF-8 text, as the site stores passwords.</summary>
        public static string Md5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }

        /// <summary>A browser signed in as a new manager whose group (not an admin group) holds <paramref name="roleList"/>.</summary>
        public static Browser ManagerWith(SiteFixture site, string roleList)
        {
            string name = Unique("m");
            long role = (long)site.Sql("insert into managerRole(Title,SiteLanguage,RoleList,IsAdmin) values(@p0,0,@p1,0); select last_insert_rowid()", name, roleList);
            site.Sql("insert into manager(ManagerName,Password,PenName,RoleId,LoginUrl) values(@p0,@p1,@p0,@p2,'Default.aspx')", name, Md5("admin888"), "," + role + ",");
            return site.NewBrowser().SignIn(name, "admin888");
        }

        /// <summary>The name prefix ("…$Grid$ctl03$") of the grid row showing <paramref name="text"/>.</summary>
        public static string RowOf(Browser b, string grid, string text)
        {
            int at = b.Html.IndexOf(text, StringComparison.Ordinal);
            Assert.True(at >= 0, text + " is not listed");
            return Regex.Match(b.Html.Substring(at), "name=\"([^\"]*\\$" + grid + "\\$ctl\\d+\\$)").Groups[1].Value;
        }
    }
}
