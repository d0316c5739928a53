/*
 * Tests the template-package page: enabling, updating and deleting packages under Template/, and
 * how enabling rewrites Master/ and App_Data/DefaultTemplate.txt, which decide the masters used by
 * the public pages. All tests share one served copy. Each test that changes it therefore records
 * the default template first and calls Restore in finally. Restore deletes every master folder
 * except Default, writes the recorded name back and removes the package copy. Tests that change a
 * package work on a fresh copy of Plain from CopyOfPlain, so the shipped package is left as it is.
 * Buttons are found in the rendered grid from the package name shown in their row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    [Collection("site")]
    public class TemplateTests
    {
        readonly SiteFixture site;
        public TemplateTests(SiteFixture site) { this.site = site; }

        string SitePath(string path) { return Path.Combine(site.SiteDir, path); }

        /// <summary>
        /// Trimmed so a trailing newline in the file does not spoil comparisons with package names.
        /// </summary>
        string DefaultTemplate { get { return File.ReadAllText(SitePath("App_Data/DefaultTemplate.txt")).Trim(); } }

        /// <summary>A copy of the shipped package under a new name in the served copy's Template folder.</summary>
        string CopyOfPlain()
        {
            // The first 8 hex digits of a new GUID, giving names such as "Plain3f2a9c1b", keep
            // each copy apart from the others in the shared Template folder.
            string name = "Plain" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Copy(SitePath("Template/Plain"), SitePath("Template/" + name));
            return name;
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        /// <summary>Puts the site back on the default masters (the tests share one site).</summary>
        void Restore(string defaultTemplate, string package = null)
        {
            // Clears the folders that enabling a package writes, such as zh-CN and en-US, and
            // keeps only Default.
            foreach (var d in Directory.GetDirectories(SitePath("Master")))
                if (Path.GetFileName(d) != "Default") Directory.Delete(d, true);
            File.WriteAllText(SitePath("App_Data/DefaultTemplate.txt"), defaultTemplate);
            if (package != null && Directory.Exists(SitePath("Template/" + package))) Directory.Delete(SitePath("Template/" + package), true);
        }

        /// <summary>The full name of a button in the grid row of the package.</summary>
        static string Button(Browser b, string package, string id)
        {
            // Matches from the package's name span to the first input after it whose name ends in
            // '$TemplateList$ctl<n>$' plus id, lazily across lines, so it finds that row's button;
            // the captured prefix plus id is the full post name.
            var m = Regex.Match(b.Html, ">" + package + "</span>.*?name=\"([^\"]*\\$TemplateList\\$ctl\\d+\\$)" + id + "\"", RegexOptions.Singleline);
            Assert.True(m.Success, package + " is not listed");
            return m.Groups[1].Value + id;
        }

        static bool Checked(Browser b, string package)
        {
            // True only when a checked TemplateCheckBox is directly followed by the span showing
            // this package's name.
            return Regex.IsMatch(b.Html, "<input[^>]*TemplateCheckBox[^>]*checked=\"checked\"[^>]*/></span>\\s*<span[^>]*>" + package + "</span>");
        }

        [Fact]
        public void EnablingThePackageMakesThePublicPagesUseItsMasters()
        {
            string before = DefaultTemplate;
            // A leftover master folder is created here, and enabling must delete it.
            Directory.CreateDirectory(SitePath("Master/Old"));
            File.WriteAllText(SitePath("Master/Old/Index.master"), "old");
            try
            {
                var b = site.Admin().Get("/manage/Template.aspx");
                // The page must not contain the admin's stored password value anywhere in its
                // HTML.
                Assert.DoesNotContain((string)site.Sql("select Password from manager where ManagerName='admin'"), b.Html);
                b.Post(button: Button(b, "Plain", "EnabledBt"));
                Assert.Contains("模板启用成功！", b.Html);
                Assert.True(Checked(b, "Plain"));
                Assert.Equal("Plain", DefaultTemplate);
                Assert.False(Directory.Exists(SitePath("Master/Old")));
                Assert.True(File.Exists(SitePath("Master/Default/Index.master")));
                Assert.True(File.Exists(SitePath("Master/Default/Page.master")));
                foreach (var culture in new[] { "zh-CN", "en-US" })
                {
                    // For each culture, enabling must leave no .htm files, and Index.master must
                    // begin with a Master directive once any byte-order mark is skipped; it must
                    // also keep the top menu control and the DetailContent placeholder.
                    Assert.Empty(Directory.GetFiles(SitePath("Master/" + culture), "*.htm"));
                    string master = File.ReadAllText(SitePath("Master/" + culture + "/Index.master"));
                    Assert.StartsWith("<%@ Master", master.TrimStart('\uFEFF'));
                    Assert.Contains("<shanRui:TopMenu ID=\"TopMenu1\" runat=\"server\" />", master);
                    Assert.Contains("<asp:contentplaceholder id=\"DetailContent\" runat=\"server\" />", master);
                }

                // A fresh visitor must get Plain's markup on the home page and on search.aspx, and
                // with Language=1 must get the home page with its English text.
                var v = site.NewBrowser().Get("/Index.aspx");
                Assert.Contains("<div id=\"plainIndex\">", v.Html);
                Assert.Matches("<div id=\"plainMenu\"><div id=\"[^\"]*TopMenu1\">\\s*<ul>", v.Html);
                Assert.Contains("SearchModuleButton", v.Html);
                v.Get("/search.aspx?key=x");
                Assert.Contains("<div id=\"plainPage\">", v.Html);
                Assert.Contains("KeyTextBox", v.Html);
                v.Get("/Index.aspx?Language=1");
                Assert.Contains("<div id=\"plainIndex\">", v.Html);
                Assert.Contains("Plain template", v.Html);
            }
            finally { Restore(before); }
            // Once Restore has run, the home page must lose Plain's markup again, which also
            // checks Restore itself.
            Assert.DoesNotContain("plainIndex", site.NewBrowser().Get("/Index.aspx").Html);
        }

        [Fact]
        public void EnablingTheDefaultPackageReturnsToTheDefaultMasters()
        {
            string before = DefaultTemplate;
            try
            {
                var b = site.Admin().Get("/manage/Template.aspx");
                b.Post(button: Button(b, "Plain", "EnabledBt"));
                Assert.Contains("<div id=\"plainIndex\">", site.NewBrowser().Get("/Index.aspx").Html);
                b.Post(button: Button(b, "Default", "EnabledBt"));
                Assert.Contains("模板启用成功！", b.Html);
                Assert.Equal("Default", DefaultTemplate);
                // Enabling Default removes the culture folders, so the pages fall back to the
                // Default masters.
                Assert.False(Directory.Exists(SitePath("Master/zh-CN")));
                var v = site.NewBrowser().Get("/Index.aspx");
                Assert.DoesNotContain("plainIndex", v.Html);
                Assert.Contains("<div id=\"top\">", v.Html);
            }
            finally { Restore(before); }
        }

        [Fact]
        public void APackageShowsItsCustomTagAndTheHomeModules()
        {
            string before = DefaultTemplate, package = CopyOfPlain(), name = Unique("tag");
            site.Admin().Get("/manage/CustomTag.aspx").Post(new Dictionary<string, string> { { "CustomTagName", name }, { "CustomTagContent", "<b>热线" + name + "</b>" } }, "Save");
            site.Sql("insert into Notice (Title,SiteLanguage) values (@p0,0)", "公告" + name);
            string index = SitePath("Template/" + package + "/zh-CN/Index.htm");
            // Puts a CustomTag placeholder for the new tag at the start of the foot div in the
            // copy's zh-CN Index.htm, so enabling the copy must render the tag's content there.
            File.WriteAllText(index, File.ReadAllText(index).Replace("<div id=\"plainFoot\">", "<div id=\"plainFoot\"><%CustomTag TagName=\"" + name + "\"%>"));
            try
            {
                var b = site.Admin().Get("/manage/Template.aspx");
                b.Post(button: Button(b, package, "EnabledBt"));
                var v = site.NewBrowser().Get("/Index.aspx");
                Assert.Contains("<div id=\"plainFoot\"><b>热线" + name + "</b>", v.Html);
                // The notice inserted for language 0 must appear as a link on the home page.
                Assert.Contains(">公告" + name + "</a>", v.Html);
            }
            finally { Restore(before, package); }
        }

        [Fact]
        public void UpdatingAPackageInstallsItsEditedPages()
        {
            string before = DefaultTemplate, package = CopyOfPlain();
            try
            {
                var b = site.Admin().Get("/manage/Template.aspx");
                b.Post(button: Button(b, package, "EnabledBt"));
                Assert.Contains("模板启用成功！", b.Html);
                Assert.Contains("<div id=\"plainPage\">", site.NewBrowser().Get("/search.aspx?key=x").Html);

                string page = SitePath("Template/" + package + "/zh-CN/Page.htm");
                // Changes the copy's page template after it is enabled and adds a stale master;
                // Update must reinstall the pages and delete the stale file.
                File.WriteAllText(page, File.ReadAllText(page).Replace("<div id=\"plainPage\">", "<div id=\"plainPage\"><p>" + package + "</p>"));
                File.WriteAllText(SitePath("Master/zh-CN/Stale.master"), "stale");
                b.Post(button: Button(b, package, "UpdateBt"));
                Assert.Contains("模板更新成功！", b.Html);
                Assert.False(File.Exists(SitePath("Master/zh-CN/Stale.master")));
                Assert.Equal(package, DefaultTemplate);
                // Mono notices a rewritten .master a moment after the file changes
                string html = "";
                // Up to 10 loads 500 ms apart, stopping as soon as the edited marker appears.
                for (int i = 0; i < 10 && !html.Contains("<p>" + package + "</p>"); i++)
                {
                    if (i > 0) System.Threading.Thread.Sleep(500);
                    html = site.NewBrowser().Get("/search.aspx?key=x").Html;
                }
                Assert.Contains("<p>" + package + "</p>", html);
            }
            finally { Restore(before, package); }
        }

        [Fact]
        public void DeletingAPackageRemovesItsFolder()
        {
            string package = CopyOfPlain();
            try
            {
                var b = site.Admin().Get("/manage/Template.aspx");
                b.Post(button: Button(b, package, "DelBt"));
                Assert.Contains("模板删除成功！", b.Html);
                // Only the copy's folder may go; the Plain package must remain.
                Assert.False(Directory.Exists(SitePath("Template/" + package)));
                Assert.DoesNotContain(">" + package + "<", b.Html);
                Assert.True(Directory.Exists(SitePath("Template/Plain")));
            }
            finally { if (Directory.Exists(SitePath("Template/" + package))) Directory.Delete(SitePath("Template/" + package), true); }
        }

        [Fact]
        public void ManagerWithoutARightSeesItsButtonDisabled()
        {
            site.Admin();
            // With these right strings EnabledBt must stay enabled, while UpdateBt and DelBt must
            // be rendered disabled.
            var b = ManagerWith(site, "C_Template.aspx,D_Template.aspx_a,").Get("/manage/Template.aspx");
            // Looks for the row's input by its full name, escaped for the regex, carrying
            // disabled="disabled".
            Func<string, bool> disabled = id => Regex.IsMatch(b.Html, "<input[^>]*name=\"" + Regex.Escape(Button(b, "Plain", id)) + "\"[^>]*disabled=\"disabled\"");
            Assert.False(disabled("EnabledBt"));
            Assert.True(disabled("UpdateBt"));
            Assert.True(disabled("DelBt"));
        }

        [Fact]
        public void ManagerLackingTheRightCannotEnableUpdateOrDeleteAPackage()
        {
            string before = DefaultTemplate, package = CopyOfPlain();
            try
            {
                var b = ManagerWith(site, "C_Template.aspx,").Get("/manage/Template.aspx");
                // All three buttons are posted even if the page shows them disabled; none of the
                // posts may change DefaultTemplate or delete the copy.
                foreach (var id in new[] { "EnabledBt", "UpdateBt", "DelBt" }) b.Post(button: Button(b, package, id));
                Assert.Equal(before, DefaultTemplate);
                Assert.True(Directory.Exists(SitePath("Template/" + package)));
            }
            finally { Restore(before, package); }
        }

        [Fact]
        public void AFailingInstallIsRetriedFiveTimesThenReported()
        {
            string before = DefaultTemplate, package = CopyOfPlain();
            // Index.htm cannot become Index.master when the package already holds one
            File.WriteAllText(SitePath("Template/" + package + "/zh-CN/Index.master"), "");
            try
            {
                var b = site.Admin().Get("/manage/Template.aspx");
                string button = Button(b, package, "EnabledBt");
                // Each of the first five posts must show the waiting message and a script that
                // posts the same button again.
                for (int i = 0; i < 5; i++)
                {
                    b.Post(button: button);
                    Assert.Contains("正在启用模板，请稍等。。。", b.Html);
                    Assert.Contains("__doPostBack('" + button + "','');", b.Html);
                }
                // The sixth post must report the failure in the error label and include no retry
                // script.
                b.Post(button: button);
                Assert.Contains("<span id=\"ctl00_ContentPlaceHolder1_Msg\" class=\"errorMsg\">启用模板失败，可能对 /master 目录操作权限不足</span>", b.Html);
                Assert.DoesNotContain("__doPostBack('" + button + "','');", b.Html);
                Assert.Equal(before, DefaultTemplate);
                // Another post starts a new round of retries, so the count starts over after a
                // failure has been reported.
                b.Post(button: button);
                Assert.Contains("正在启用模板，请稍等。。。", b.Html);
            }
            finally { Restore(before, package); }
        }
    }
}
