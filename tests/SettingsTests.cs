/*
 * Exercises the admin pages for site information, the registration agreement, display settings, a
 * manager's own details, the system log and the navigation, driving a Browser against the shared
 * SiteFixture. Results are checked both in the rendered HTML and in the stores behind the pages.
 * Settings pages are compared with XML files under App_Data, read through Xml, and manager and log
 * rows are read through site.Sql. Each settings test reads the page's current values first and
 * posts them back at the end, so later tests start from the same settings. Managers and log rows
 * get random names so tests do not meet each other's data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    /// <summary>
    /// xUnit runs classes of the same collection one after another rather than in parallel, which
    /// matters here because these tests write the same XML files and database.
    /// </summary>
    [Collection("site")]
    public class SettingsTests
    {
        /// <summary>
        /// xUnit builds a new SettingsTests for every test and passes the fixture through the
        /// constructor, so this class keeps no state of its own between tests.
        /// </summary>
        readonly SiteFixture site;
        public SettingsTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// Loads the file afresh from the site's App_Data on every call, so it sees what the last
        /// post wrote. It returns the text of the first node the XPath selects, or null when
        /// nothing matches.
        /// </summary>
        string Xml(string file, string xpath)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(site.SiteDir, "App_Data", file));
            var node = doc.SelectSingleNode(xpath);
            return node == null ? null : node.InnerText;
        }

        // The fields' current values, so a test can put back what it changed (the tests share one site).
        static Dictionary<string, string> Values(Browser b, params string[] ids)
        {
            // The keys are the field ids themselves, so the dictionary can later be posted back
            // unchanged as the form fields to restore.
            return ids.ToDictionary(id => id, id => b.Value(id));
        }

        [Fact]
        public void SiteInformationIsSavedForTheLanguage()
        {
            var b = site.Admin().Get("/manage/Website.aspx");
            string[] ids = { "WebsiteName", "WebsiteTitle", "KeyWords", "Description", "CopyRight" };
            var old = Values(b, ids);
            // Confirms the form shows what the XML holds for language 0 before anything is
            // changed.
            Assert.Equal(Xml("Website.xml", "/Doc/Info[Language=0]/WebsiteTitle"), old["WebsiteTitle"]);
            // Each field gets its own id plus one shared random suffix, so a value left over from
            // an earlier run cannot satisfy the checks below.
            string v = Guid.NewGuid().ToString("N");
            b.Post(ids.ToDictionary(id => id, id => id + v), "Save");
            Assert.Contains("站点信息配置更新成功", b.Html);
            foreach (var id in ids) Assert.Equal(id + v, Xml("Website.xml", "/Doc/Info[Language=0]/" + id));
            // The record for language 1 must keep its own name, which shows the save writes only
            // the current language's Info node.
            Assert.NotEqual("WebsiteName" + v, Xml("Website.xml", "/Doc/Info[Language=1]/WebsiteName"));
            Assert.Equal("KeyWords" + v, b.Get("/manage/Website.aspx").Value("KeyWords"));
            // Posts the values read at the start, to leave the site as the test found it.
            b.Post(old, "Save");
        }

        [Fact]
        public void RegistrationAgreementAndGroupsAreSaved()
        {
            var b = site.Admin().Get("/manage/MemberAgreement.aspx");
            var old = Values(b, "AgreementContent", "GuestRoleIdList", "RegMemberRoleIdList");
            Assert.Equal(Xml("RegisterAgreement.xml", "/Doc/MemberAgreement[Language='0']/AgreementContent"), old["AgreementContent"]);
            // The markup in the content must come back unchanged, both in the XML and in the
            // reloaded field.
            string text = "<p>协议 " + Guid.NewGuid().ToString("N") + "</p>";
            // The two list fields are stored in the XML as GuestRoleId and RegMemberRoleId, as the
            // checks below read them.
            b.Post(new Dictionary<string, string> { { "AgreementContent", text }, { "GuestRoleIdList", "2" }, { "RegMemberRoleIdList", "1" } }, "Save");
            Assert.Contains("注册配置更新成功", b.Html);
            Assert.Equal(text, Xml("RegisterAgreement.xml", "/Doc/MemberAgreement[Language='0']/AgreementContent"));
            Assert.Equal("2", Xml("RegisterAgreement.xml", "/Doc/MemberAgreement[Language='0']/GuestRoleId"));
            Assert.Equal("1", Xml("RegisterAgreement.xml", "/Doc/MemberAgreement[Language='0']/RegMemberRoleId"));
            b.Get("/manage/MemberAgreement.aspx");
            Assert.Equal(text, b.Value("AgreementContent"));
            Assert.Equal("2", b.Value("GuestRoleIdList"));
            b.Post(old, "Save");
            // Checks that the restore reached the file and not just the form.
            Assert.Equal(old["GuestRoleIdList"], Xml("RegisterAgreement.xml", "/Doc/MemberAgreement[Language='0']/GuestRoleId"));
        }

        [Fact]
        public void DisplaySettingsAreSaved()
        {
            var b = site.Admin().Get("/manage/MenuConfig.aspx");
            var old = Values(b, "ArticlePageSize", "MoneyUnit", "JobDateTimeFormat");
            Assert.Equal(Xml("MenuConfig.xml", "/Doc/MenuConfig[Language='0']/MoneyUnit"), old["MoneyUnit"]);
            string unit = "u" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The page size 7 and the date format are posted as text, and the XML is expected to
            // hold them exactly as given.
            b.Post(new Dictionary<string, string> { { "ArticlePageSize", "7" }, { "MoneyUnit", unit }, { "JobDateTimeFormat", "yyyy/MM/dd" } }, "Save");
            Assert.Contains("栏目配置更新成功", b.Html);
            Assert.Equal("7", Xml("MenuConfig.xml", "/Doc/MenuConfig[Language='0']/ArticlePageSize"));
            Assert.Equal(unit, Xml("MenuConfig.xml", "/Doc/MenuConfig[Language='0']/MoneyUnit"));
            Assert.Equal("yyyy/MM/dd", Xml("MenuConfig.xml", "/Doc/MenuConfig[Language='0']/JobDateTimeFormat"));
            Assert.Equal(unit, b.Get("/manage/MenuConfig.aspx").Value("MoneyUnit"));
            // Puts the original page size, money unit and date format back.
            b.Post(old, "Save");
        }

        // A manager of its own in the administrators' group, so that the password can change
        // (signed in as admin first: site.Sql before the site's first use of the database would create an empty one).
        Browser NewManager(string name, string password)
        {
            site.Admin();
            // The pen name starts equal to the login name (@p0 is used twice), which later tests
            // rely on when they compare PenName with the name. Password holds Md5 of the clear
            // text, the same form the later password checks compare against.
            site.Sql("insert into manager (ManagerName,Password,PenName,RoleId) values (@p0,@p1,@p0,',1,')", name, Md5(password));
            return site.NewBrowser().SignIn(name, password);
        }


        [Fact]
        public void ManagerChangesPenNameAndPassword()
        {
            // A fresh random login name keeps this manager apart from others in the shared
            // database.
            string name = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var b = NewManager(name, "old123").Get("/manage/ChangeMyInformation.aspx");
            Assert.Contains(name, b.Text);
            Assert.Equal(name, b.Value("PenName"));
            b.Post(new Dictionary<string, string> { { "PenName", "笔名" + name }, { "OldPassword", "old123" }, { "Password", "new456" }, { "AffirmPassword", "new456" } }, "Chanage");
            Assert.Contains("资料修改成功", b.Html);
            Assert.Equal("笔名" + name, b.Value("PenName"));
            // Both the new pen name and the Md5 of the new password must be in the manager row.
            Assert.Equal("笔名" + name, site.Sql("select PenName from manager where ManagerName=@p0", name));
            Assert.Equal(Md5("new456"), site.Sql("select Password from manager where ManagerName=@p0", name));
            // A separate browser signing in with the new password lands on the admin start page,
            // which shows the login now accepts it.
            Assert.EndsWith("/manage/Default.aspx", site.NewBrowser().SignIn(name, "new456").Url.AbsolutePath);

            // With only PenName posted, the password fields are empty, so the pen name changes
            // while the stored password must stay the same.
            b.Post(new Dictionary<string, string> { { "PenName", "只改笔名" } }, "Chanage");
            Assert.Equal("只改笔名", site.Sql("select PenName from manager where ManagerName=@p0", name));
            Assert.Equal(Md5("new456"), site.Sql("select Password from manager where ManagerName=@p0", name));
        }

        [Fact]
        public void WrongOldPasswordOrUnconfirmedNewOneChangesNothing()
        {
            string name = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var b = NewManager(name, "old123").Get("/manage/ChangeMyInformation.aspx");
            // The old password is wrong here. Each failing post shows its own message, and
            // afterwards neither the pen name nor the password differs from what NewManager wrote.
            b.Post(new Dictionary<string, string> { { "PenName", "x" }, { "OldPassword", "wrong" }, { "Password", "new456" }, { "AffirmPassword", "new456" } }, "Chanage");
            Assert.Contains("原密码错误", b.Html);
            // The old password is right here, but the confirmation does not match the new one.
            b.Post(new Dictionary<string, string> { { "PenName", "x" }, { "OldPassword", "old123" }, { "Password", "new456" }, { "AffirmPassword", "other" } }, "Chanage");
            Assert.Contains("两次输入的新密码不一致", b.Html);
            Assert.DoesNotContain("资料修改成功", b.Html);
            Assert.Equal(name, site.Sql("select PenName from manager where ManagerName=@p0", name));
            Assert.Equal(Md5("old123"), site.Sql("select Password from manager where ManagerName=@p0", name));
        }

        [Fact]
        public void ManagerWithoutTheRightChangesNoPenName()
        {
            // The manager is made with the rights string "C_Website.aspx," passed to ManagerWith.
            var b = ManagerWith(site, "C_Website.aspx,").Get("/manage/ChangeMyInformation.aspx");
            // The query below looks the row up with this value as ManagerName, so it assumes the
            // pen name still equals the login name.
            string name = b.Value("PenName");
            b.Post(new Dictionary<string, string> { { "PenName", "改" + name } }, "Chanage");
            Assert.Contains("您无此权限", b.Html);
            Assert.Equal(name, site.Sql("select PenName from manager where ManagerName=@p0", name));
        }

        [Fact]
        public void LogRowIsDeletedOnlyWhenOlderThanSevenDays()
        {
            var b = site.Admin();
            string young = "young " + Guid.NewGuid().ToString("N"), old = "old " + Guid.NewGuid().ToString("N");
            string sql = "insert into log (ManagerName,Url,Info,AddTime,AddIp) values ('admin','/manage/x.aspx',@p0,@p1,'127.0.0.1')";
            // One row is six days old and one eight days old, so they fall on either side of the
            // seven-day limit. The invariant-culture format keeps the stored text the same
            // whatever the machine's culture is.
            site.Sql(sql, young, DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            site.Sql(sql, old, DateTime.Now.AddDays(-8).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));

            // The young row must survive, and the page must show the refusal inside an errorMsg
            // element.
            Delete(b.Get("/manage/SysLog.aspx"), young);
            Assert.Contains("只能删除 7 天前的日志", b.Html);
            Assert.Contains("class=\"errorMsg\"", b.Html);
            // count(*) comes back as a long, hence the 1L.
            Assert.Equal(1L, site.Sql("select count(*) from log where Info=@p0", young));

            Delete(b.Get("/manage/SysLog.aspx"), old);
            Assert.Contains("日志删除成功", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from log where Info=@p0", old));
        }

        [Fact]
        public void ManagerWithoutTheRightsChangesNoSettingsAndDeletesNoLog()
        {
            // A manager with an empty rights string.
            var b = ManagerWith(site, "");
            string v = Guid.NewGuid().ToString("N");
            b.Get("/manage/Website.aspx").Post(new Dictionary<string, string> { { "WebsiteName", v } }, "Save");
            // Only the first post's message is checked, while all three XML files are checked
            // below.
            Assert.Contains("您无此权限", b.Html);
            b.Get("/manage/MemberAgreement.aspx").Post(new Dictionary<string, string> { { "AgreementContent", v } }, "Save");
            b.Get("/manage/MenuConfig.aspx").Post(new Dictionary<string, string> { { "MoneyUnit", v } }, "Save");
            Assert.NotEqual(v, Xml("Website.xml", "/Doc/Info[Language=0]/WebsiteName"));
            Assert.NotEqual(v, Xml("RegisterAgreement.xml", "/Doc/MemberAgreement[Language='0']/AgreementContent"));
            Assert.NotEqual(v, Xml("MenuConfig.xml", "/Doc/MenuConfig[Language='0']/MoneyUnit"));
            // This eight-day-old row is one the admin could delete, yet it must still be there
            // after this manager presses delete.
            site.Sql("insert into log (ManagerName,Url,Info,AddTime,AddIp) values ('admin','/manage/x.aspx',@p0,@p1,'127.0.0.1')", v,
                DateTime.Now.AddDays(-8).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            Delete(b.Get("/manage/SysLog.aspx"), v);
            Assert.Equal(1L, site.Sql("select count(*) from log where Info=@p0", v));
        }

        // Pages through the log (newest first) to the row holding text, then clicks its delete button.
        static void Delete(Browser b, string text)
        {
            // Page 1 is the page already loaded. Each turn asserts the pager offers the next page,
            // so a row that never shows up fails the test instead of looping forever.
            for (int page = 2; !b.Html.Contains(text); page++)
            {
                Assert.Contains("Page$" + page, b.Html);
                b.Post(eventTarget: "LogList", eventArgument: "Page$" + page);
            }
            // The tempered pattern matches a single table row that contains text, without running
            // past a </tr>. text becomes part of the pattern as it is, and the callers pass only
            // letters, digits and spaces.
            var row = Regex.Match(b.Html, "<tr[^>]*>((?!</tr>).)*" + text + "((?!</tr>).)*</tr>", RegexOptions.Singleline).Value;
            // The row's delete button is found by its posted name ending in DelBt and is posted as
            // the clicked button.
            b.Post(button: Regex.Match(row, "name=\"([^\"]*DelBt)\"").Groups[1].Value);
        }

        [Fact]
        public void NavigationShowsFixedPagesAndThisLanguagesMenus()
        {
            string zh = "栏目" + Guid.NewGuid().ToString("N").Substring(0, 8), en = "Menu" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Attributer sets the menu kind: the language-0 menu gets 3 and the language-1 menu
            // gets 5, and the links expected below differ to match. last_insert_rowid returns the
            // new id, which the cast takes as a long.
            string sql = "insert into menu (MenuName,FileName,Attributer,SiteLanguage) values (@p0,@p0,@p1,@p2); select last_insert_rowid()";
            long zhId = (long)site.Sql(sql, zh, 3, 0), enId = (long)site.Sql(sql, en, 5, 1);

            var b = site.Admin().Get("/manage/Desktop.aspx");
            // These fixed admin pages must be linked from the desktop whatever menus exist.
            foreach (var page in new[] { "ContentManage.aspx", "Website.aspx", "MenuConfig.aspx", "MemberAgreement.aspx", "ChangeMyInformation.aspx", "SysLog.aspx" })
                Assert.Contains("href=\"" + page + "\"", b.Html);

            b.Get("/manage/ContentManage.aspx");
            Assert.Contains(zh, b.Html);
            Assert.DoesNotContain(en, b.Html);
            // A kind-3 menu links its shop pages with its own id in the MenuId query.
            foreach (var page in new[] { "Product", "ProductClass", "ProductList", "OrderList", "PaymentConfig", "DeliveryConfig" })
                Assert.Contains("href=\"" + page + ".aspx?MenuId=" + zhId + "\"", b.Html);

            // Posting back the language list switches the admin to language 1. The menu list then
            // shows that language's menus, and the kind-5 menu gets the job pages.
            b.Post(new Dictionary<string, string> { { "SiteLanguageList", "1" } }, eventTarget: "SiteLanguageList");
            b.Get("/manage/ContentManage.aspx");
            Assert.Contains(en, b.Html);
            Assert.DoesNotContain(zh, b.Html);
            foreach (var page in new[] { "JobConfig", "JobList", "ResumeList" })
                Assert.Contains("href=\"" + page + ".aspx?MenuId=" + enId + "\"", b.Html);
        }
    }
}
