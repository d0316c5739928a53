/*
 * Exercises the job pages: a kind-5 menu created on Menu.aspx, its JobConfig templates, postings
 * added in JobList.aspx or seeded by SQL, the public listing and detail pages, the resume form and
 * the admin resume list. JobMenu and Posting give each test its own menu and rows. Day produces
 * times offset from now in the text form the Job table is written with. The tests follow a posting
 * from template to deletion, check that only postings not yet ended are listed, follow a visitor's
 * application to the admin's remark, and check that managers lacking rights change nothing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    [Collection("site")]
    public class JobTests
    {
        readonly SiteFixture site;
        public JobTests(SiteFixture site) { this.site = site; }

        /// <summary>A new job menu (kind 5) added on Menu.aspx; returns its MenuId and FileName.</summary>
        string JobMenu(Browser admin, out string fileName)
        {
            fileName = Unique("job");
            // OrderId 5 and AttributerList 5 select the job kind. FileName again goes under its
            // full container name.
            admin.Get("/manage/Menu.aspx").Post(new Dictionary<string, string> {
                { "MenuName", "招聘" + fileName }, { "ctl00$ContentPlaceHolder1$FileName", fileName }, { "OrderId", "5" },
                { "LocationList", "1" }, { "AttributerList", "5" }, { "Href", "" } }, "Add");
            // The MenuId is returned as a string. Some later queries bind it as that string,
            // others after int.Parse.
            return site.Sql("select MenuId from menu where FileName=@p0", fileName).ToString();
        }

        /// <summary>
        /// Local time now shifted by whole days, as yyyy-MM-dd HH:mm:ss; Day(-1) is this moment
        /// yesterday. Assertions compare only Substring(0, 10), the date part, because seconds pass
        /// between calls.
        /// </summary>
        static string Day(int days) { return DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss"); }

        [Fact]
        public void AdminAddsAPostingFromTheTemplate()
        {
            var b = site.Admin();
            string file, menuId = JobMenu(b, out file);
            // the settings page fills the empty templates from the template files and saves them
            b.Get("/manage/JobConfig.aspx?MenuId=" + menuId);
            Assert.Contains("$JobName$", b.Value("JobContentTemplate"));
            Assert.Contains("工作经历", b.Value("ResumeContentTemplate"));
            Assert.Equal(b.Value("JobContentTemplate"), site.Sql("select JobContentTemplate from JobConfig where MenuId=@p0", menuId));
            // The custom template uses the $JobName$ and $EndTime$ placeholders, which
            // JobDetail.aspx fills in later.
            string template = "<p>$JobName$ 截止 $EndTime$</p>";
            b.Post(new Dictionary<string, string> { { "JobContentTemplate", template } }, "Save");
            Assert.Contains("栏目配置更新成功！", b.Html);

            b.Get("/manage/JobList.aspx?MenuId=" + menuId);
            // The new-posting form starts from the saved template.
            Assert.Equal(template, b.Value("JobContent"));
            b.Post(new Dictionary<string, string> { { "JobTitle", "会计" }, { "EndTime", Day(30) } }, "Save");
            Assert.Contains("职位添加成功！", b.Html);
            Assert.Contains("会计", b.Text);
            // JobContent is stored as the raw template, placeholders not replaced, with
            // SiteLanguage 0.
            Assert.Equal(template, site.Sql("select JobContent from Job where MenuId=@p0 and Title='会计' and SiteLanguage=0", menuId));
            Assert.Equal(Day(30).Substring(0, 10), site.Sql("select substr(EndTime,1,10) from Job where MenuId=@p0", menuId));

            // edit it, find it, delete it
            string row = Regex.Match(b.Html, "name=\"([^\"]*\\$JobList\\$ctl\\d+\\$)EditBt\"").Groups[1].Value;
            // row is the grid's name prefix up to the final $, taken from the first EditBt in
            // JobList. The later DelBt is reached through the same prefix.
            b.Post(button: row + "EditBt");
            Assert.Equal("会计", b.Value("JobTitle"));
            b.Post(new Dictionary<string, string> { { "JobTitle", "高级会计" }, { "EndTime", Day(60) } }, "Save");
            Assert.Contains("职位更新成功！", b.Html);
            Assert.Equal(Day(60).Substring(0, 10), site.Sql("select substr(EndTime,1,10) from Job where MenuId=@p0 and Title='高级会计'", menuId));
            // A key that does not match hides the posting, and searching 高级 brings it back before
            // the delete.
            b.Post(new Dictionary<string, string> { { "SearchKey", "出纳" } }, "Search");
            Assert.DoesNotContain("高级会计", b.Text);
            b.Post(new Dictionary<string, string> { { "SearchKey", "高级" } }, "Search");
            b.Post(button: row + "DelBt");
            Assert.Contains("职位删除成功！", b.Html);
            // The menu has no postings left.
            Assert.Equal(0L, site.Sql("select count(*) from Job where MenuId=@p0", menuId));
        }

        /// <summary>A posting added straight into the table (the admin page is tested above).</summary>
        string Posting(string menuId, string title, int startDays, int endDays, string content = "")
        {
            // StartTime and EndTime are whole days from now, and content defaults to empty. The id
            // is found by title, so titles must differ.
            site.Sql("insert into Job (MenuId,Title,JobContent,StartTime,EndTime,SiteLanguage) values (@p0,@p1,@p2,@p3,@p4,0)",
                int.Parse(menuId), title, content, Day(startDays), Day(endDays));
            return site.Sql("select JobId from Job where Title=@p0", title).ToString();
        }

        // Job.aspx compares EndTime with DateTime.Now.ToString() (a culture-formatted literal): the driver reads it as a date.
        [Fact]
        public void OnlyOpenPostingsAreListed()
        {
            string file, menuId = JobMenu(site.Admin(), out file);
            string open = "开放" + file, closed = "已结束" + file;
            // Started three days ago and ends tomorrow, so it counts as open.
            string openId = Posting(menuId, open, -3, 1);
            // Ended yesterday, so it must not be listed.
            Posting(menuId, closed, -9, -1);
            var v = site.NewBrowser().Get("/Job.aspx?FileName=" + file + "&Language=0");
            Assert.Contains(open, v.Text);
            Assert.DoesNotContain(closed, v.Text);
            // The detail link carries FileName, Id and Language, with ampersands HTML-encoded.
            Assert.Contains("JobDetail.aspx?FileName=" + file + "&amp;Id=" + openId + "&amp;Language=0", v.Html);
            // The end date is shown in yyyy-MM-dd form.
            Assert.Contains(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), v.Text);
        }

        [Fact]
        public void VisitorAppliesAndTheAdminRemarksTheResume()
        {
            var admin = site.Admin();
            string file, menuId = JobMenu(admin, out file);
            // Visiting JobConfig stores the resume template that Resume.aspx shows later.
            admin.Get("/manage/JobConfig.aspx?MenuId=" + menuId);
            string title = "出纳" + file;
            string jobId = Posting(menuId, title, 0, 10, "<p>$JobName$ 至 $EndTime$</p>");

            var v = site.NewBrowser().Get("/JobDetail.aspx?FileName=" + file + "&Id=" + jobId + "&Language=0");
            // On the detail page, $JobName$ becomes the title and $EndTime$ the end date as
            // yyyy-MM-dd.
            Assert.Contains("<p>" + title + " 至 " + DateTime.Now.AddDays(10).ToString("yyyy-MM-dd") + "</p>", v.Html);
            // The apply target sits in an inline window.location script. HtmlDecode turns its
            // entities back so the regex sees plain quotes and ampersands.
            string link = Regex.Match(System.Web.HttpUtility.HtmlDecode(v.Html), "window.location='([^']*)'").Groups[1].Value;
            Assert.Equal("Resume.aspx?id=" + jobId + "&FileName=" + file + "&Language=0", link);

            // The captured link is relative, hence the leading slash.
            v.Get("/" + link);
            Assert.Equal(site.Sql("select ResumeContentTemplate from JobConfig where MenuId=@p0", menuId), v.Value("ResumeContent"));
            Assert.Contains("工作经历", v.Value("ResumeContent"));
            v.Post(new Dictionary<string, string> { { "FullName", "张三" }, { "ResumeContent", "<p>十年经验</p>" } }, "ResumeSave");
            Assert.Contains("您的简历已经提交", v.Text);
            // The resume row stores the menu id and the job title along with the submitted name
            // and content.
            Assert.Equal("张三", site.Sql("select FullName from Resume where MenuId=@p0 and JobTitle=@p1 and ResumeContent='<p>十年经验</p>'", int.Parse(menuId), title));

            admin.Get("/manage/ResumeList.aspx?MenuId=" + menuId);
            Assert.Contains("张三", admin.Text);
            // The same row-prefix capture as in the posting test, here on the ResumeList grid.
            string row = Regex.Match(admin.Html, "name=\"([^\"]*\\$ResumeList\\$ctl\\d+\\$)EditBt\"").Groups[1].Value;
            admin.Post(button: row + "EditBt");
            Assert.Equal("<p>十年经验</p>", admin.Value("ResumeContent"));
            Assert.Contains(title, admin.Text);
            admin.Post(new Dictionary<string, string> { { "Remark", "约面试" } }, "Edit");
            Assert.Contains("简历备注修改成功", admin.Html);
            Assert.Equal("约面试", site.Sql("select Remark from Resume where MenuId=@p0", int.Parse(menuId)));
        }
    

        [Fact]
        public void AManagerLackingTheResumeRightsCannotChangeOrDeleteAResume()
        {
            string file, menuId = JobMenu(site.Admin(), out file), name = Unique("李");
            // Inserts the row and returns its ResumeId in one statement through last_insert_rowid,
            // read as a long.
            long id = (long)site.Sql("insert into Resume(MenuId,FullName) values(@p0,@p1); select last_insert_rowid()", int.Parse(menuId), name);
            var b = ManagerWith(site, "").Get("/manage/ResumeList.aspx?MenuId=" + menuId);
            // RowOf supplies the row's name prefix, to which DelBt and EditBt are appended.
            string row = RowOf(b, "ResumeList", name);
            b.Post(button: row + "DelBt");
            b.Post(button: row + "EditBt").Post(new Dictionary<string, string> { { "Remark", "改" } }, "Edit");
            // If the row had been deleted, the scalar would be null and this check would fail too,
            // so one assertion covers both the delete and the edit.
            Assert.Equal("", site.Sql("select Remark from Resume where ResumeId=@p0", id));
        }

        [Fact]
        public void AManagerWithoutTheJobRightsChangesNoPostingOrSettings()
        {
            var admin = site.Admin();
            string file, menuId = JobMenu(admin, out file), title = Unique("职位");
            // The admin's GET also stores the filled template. It is read here to compare against
            // after the manager's attempt.
            string template = admin.Get("/manage/JobConfig.aspx?MenuId=" + menuId).Value("JobContentTemplate");
            site.Sql("insert into Job(MenuId,Title,JobContent,StartTime,EndTime,SiteLanguage) values(@p0,@p1,'c',@p2,@p3,0)", menuId, title, Day(0), Day(30));
            var b = ManagerWith(site, "").Get("/manage/JobList.aspx?MenuId=" + menuId);
            string row = RowOf(b, "JobList", title);
            b.Post(button: row + "DelBt");
            // Tries to add a second posting with the same title. The count of 1 below rules this
            // out, along with the deletion.
            b.Post(new Dictionary<string, string> { { "JobTitle", title }, { "EndTime", Day(9) } }, "Save");
            b.Post(button: row + "EditBt").Post(new Dictionary<string, string> { { "JobTitle", title + "改" } }, "Save");
            // Only the last response, from the edit's save, is checked for the refusal message.
            Assert.Contains("您无此权限", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from Job where Title=@p0", title));
            b.Get("/manage/JobConfig.aspx?MenuId=" + menuId).Post(new Dictionary<string, string> { { "JobContentTemplate", "x" } }, "Save");
            // The stored template is still the admin's after the manager posted "x".
            Assert.Equal(template, site.Sql("select JobContentTemplate from JobConfig where MenuId=@p0", menuId));
        }
    }
}
