/*
 * These tests drive the admin menu page: adding menus of each kind, refusing duplicate file names,
 * renaming in the grid, and deleting a menu with the rows that belong to it. `AddMenu` posts the
 * add form with fixed order 5 and location 1, which the first test then reads back from the `menu`
 * table. `RowOf` finds a menu's grid row, paging the `MenuList` grid forward when needed, and
 * returns the control-name prefix that the button suffixes are appended to. Each menu kind is
 * checked by the root row it should create in its own content table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    [Collection("site")]
    public class MenuTests
    {
        readonly SiteFixture site;
        public MenuTests(SiteFixture site) { this.site = site; }


        Browser AddMenu(Browser b, string name, string fileName, string kind, string href = "")
        {
            // The file name box is posted under its full generated name, while the other fields
            // keep their plain names.
            return b.Post(new Dictionary<string, string> {
                { "MenuName", name }, { "ctl00$ContentPlaceHolder1$FileName", fileName }, { "OrderId", "5" },
                { "LocationList", "1" }, { "AttributerList", kind }, { "Href", href } }, "Add");
        }

        /// <summary>The name prefix of the grid row showing <paramref name="fileName"/>, paging on until it shows.</summary>
        static string RowOf(Browser b, string fileName)
        {
            // Each pass first looks at the page already loaded; only when the name is absent does
            // it post the next page, starting at 2. A name on page 3 costs two pager posts:
            // Page$2, then Page$3.
            for (int page = 2; ; page++)
            {
                int at = b.Html.IndexOf(">" + fileName + "<", StringComparison.Ordinal);
                // A row in edit mode shows the file name inside an input, so its value attribute
                // is searched when the cell text is not found.
                if (at < 0) at = b.Html.IndexOf("value=\"" + fileName + "\"", StringComparison.Ordinal);
                if (at >= 0)
                {
                    // The first control name after the match that ends in "$MenuList$ctlNN$" is
                    // taken; that prefix ends with "$", so callers append a bare suffix such as
                    // "EditBt".
                    var m = Regex.Match(b.Html.Substring(at), "name=\"([^\"]*\\$MenuList\\$ctl\\d+\\$)");
                    return m.Groups[1].Value;
                }
                // When no pager link for the next page exists, the grid has been searched through
                // to the end and the name is missing.
                if (!b.Html.Contains("Page$" + page)) throw new Exception(fileName + " is not listed");
                b.Post(eventTarget: "MenuList", eventArgument: "Page$" + page);
            }
        }

        [Fact]
        public void AddingAMenuOfEachKindCreatesItsRootRow()
        {
            var b = site.Admin().Get("/manage/Menu.aspx");
            // Maps each Attributer kind to the query that returns its root row's name; kinds 4 and
            // 5 have config rows, so their queries have no ParentId condition.
            var roots = new Dictionary<string, string> {
                { "0", "select Title from SinglePage where MenuId=@p0 and ParentId=0 and FileName=@p1" },
                { "1", "select ClassName from ArticleClass where MenuId=@p0 and ParentId=0 and FileName=@p1" },
                { "2", "select ClassName from PicClass where MenuId=@p0 and ParentId=0 and FileName=@p1" },
                { "3", "select ClassName from ProductClass where MenuId=@p0 and ParentId=0 and FileName=@p1" },
                { "4", "select MenuName from MessageConfig where MenuId=@p0 and FileName=@p1" },
                { "5", "select MenuName from JobConfig where MenuId=@p0 and FileName=@p1" } };
            foreach (var kind in new[] { "0", "1", "2", "3", "4", "5", "901" })
            {
                string name = "栏目" + kind, file = Unique("k" + kind);
                // Kind 901 is given an Href and has no entry in `roots`; it is only checked for
                // the stored link.
                AddMenu(b, name, file, kind, kind == "901" ? "http://example.org/" : "");
                Assert.Contains("栏目添加成功！", b.Html);
                RowOf(b, file);
                // The query also checks the defaults the add writes: language 0, shown, not
                // encrypted, target `_self`.
                var id = site.Sql("select MenuId from menu where FileName=@p0 and Attributer=@p1 and SiteLanguage=0 and Location=1 and OrderId=5 and Show=1 and Encrypt=0 and Target='_self'", file, int.Parse(kind));
                Assert.NotNull(id);
                if (kind == "901")
                {
                    Assert.Equal("http://example.org/", site.Sql("select Href from menu where MenuId=@p0", id));
                    continue;
                }
                Assert.Equal(name, site.Sql(roots[kind], id, file));
                // A kind 3 menu must also get exactly one ProductConfig row.
                if (kind == "3") Assert.Equal(1L, site.Sql("select count(*) from ProductConfig where MenuId=@p0", id));
            }
        }

        [Fact]
        public void DuplicateFileNameIsRefused()
        {
            string file = Unique("dup");
            var b = site.Admin().Get("/manage/Menu.aspx");
            AddMenu(b, "第一个", file, "1");
            // The upper-case copy of the name is refused too, so the duplicate check ignores case.
            AddMenu(b, "第二个", file.ToUpper(), "1");
            Assert.Contains("文件名已存在", b.Html);
            Assert.DoesNotContain("栏目添加成功！", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from menu where FileName=@p0", file));
        }

        [Fact]
        public void EditRenamesTheMenuAndItsRoot()
        {
            string other = Unique("other"), file = Unique("edit"), renamed = Unique("renamed");
            var b = site.Admin().Get("/manage/Menu.aspx");
            AddMenu(b, "别的栏目", other, "0");
            AddMenu(b, "旧名称", file, "2");
            // After EditBt the row turns into input boxes, so `RowOf` is called again to find the
            // prefix of the row in edit mode.
            b.Post(button: RowOf(b, file) + "EditBt");
            string row = RowOf(b, file);
            // Collects the names of the text inputs in the edited row, in page order; the
            // assertion below pins index 2 as the file name box, and index 1 is posted as the menu
            // name.
            var boxes = Regex.Matches(b.Html, "<input[^>]*>").Cast<Match>().Where(m => m.Value.Contains("type=\"text\""))
                .Select(m => Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value).Where(n => n.StartsWith(row)).ToList();
            Assert.Equal(row + "FileName", boxes[2]);

            // Renaming to the file name of the other menu must be refused and leave the old name
            // in place.
            b.Post(new Dictionary<string, string> { { boxes[1], "新名称" }, { boxes[2], other } }, row + "UpdateBt");
            Assert.Contains("文件名已存在", b.Html);
            Assert.Equal("旧名称", site.Sql("select MenuName from menu where FileName=@p0", file));

            b.Post(new Dictionary<string, string> { { boxes[1], "新名称" }, { boxes[2], renamed } }, row + "UpdateBt");
            Assert.Contains("栏目编辑成功！", b.Html);
            var id = site.Sql("select MenuId from menu where FileName=@p0 and MenuName='新名称'", renamed);
            Assert.NotNull(id);
            // The picture root class follows the rename, with both its class name and its file
            // name updated.
            Assert.Equal(renamed, site.Sql("select FileName from PicClass where MenuId=@p0 and ParentId=0 and ClassName='新名称'", id));
        }

        [Fact]
        public void DeleteRemovesTheMenuAndItsRows()
        {
            string file = Unique("del");
            var b = site.Admin().Get("/manage/Menu.aspx");
            AddMenu(b, "招聘", file, "5");
            var id = site.Sql("select MenuId from menu where FileName=@p0", file);
            // Job and Resume rows for the menu are added directly, so the delete has related rows
            // to remove.
            site.Sql("insert into Job (MenuId, Title) values (@p0, 'job')", id);
            site.Sql("insert into Resume (MenuId, JobTitle) values (@p0, 'job')", id);
            string otherJob = Unique("job");
            // A job under MenuId -1 must survive, showing the delete only removes rows of this
            // menu.
            site.Sql("insert into Job (MenuId, Title) values (-1, @p0)", otherJob);

            b.Post(button: RowOf(b, file) + "DelBt");
            Assert.Contains("栏目删除成功！", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from menu where MenuId=@p0", id));
            // The three counts are summed, so any row left in Job, Resume or JobConfig for the
            // menu fails the test.
            Assert.Equal(0L, site.Sql("select (select count(*) from Job where MenuId=@p0) + (select count(*) from Resume where MenuId=@p0) + (select count(*) from JobConfig where MenuId=@p0)", id));
            Assert.Equal(1L, site.Sql("select count(*) from Job where Title=@p0", otherJob));
        }
    }
}
