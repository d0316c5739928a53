using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    [Collection("site")]
    public class SinglePageTests
    {
        readonly SiteFixture site;
        public SinglePageTests(SiteFixture site) { this.site = site; }

        static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 10); }

        // A single-page menu (kind 0) with its root page, the rows manage_Menu.Add_Click writes.
        long NewMenu(string name, string fileName, int encrypt = 0, bool rootPage = true)
        {
            long menuId = (long)site.Sql("insert into menu (MenuName,FileName,Attributer,Location,SiteLanguage,Encrypt,Show,Target,OrderId,Href)"
                + " values (@p0,@p1,0,1,0,@p2,1,'_self',0,''); select last_insert_rowid()", name, fileName, encrypt);
            if (rootPage)
                site.Sql("insert into SinglePage (Title,FileName,MenuId,PageContent,SiteLanguage) values (@p0,@p1,@p2,'',0)", name, fileName, menuId);
            return menuId;
        }

        long PageId(string fileName)
        {
            return (long)site.Sql("select SinglePageId from SinglePage where FileName=@p0", fileName);
        }

        long AddPage(long menuId, long parentId, string title, string fileName, string content, int orderId = 0)
        {
            return (long)site.Sql("insert into SinglePage (ParentId,Title,FileName,PageContent,MenuId,OrderId,SiteLanguage) values (@p0,@p1,@p2,@p3,@p4,@p5,0);"
                + " select last_insert_rowid()", parentId, title, fileName, content, menuId, orderId);
        }

        // The full name of a button in the PageList row that shows fileName.
        static string RowButton(Browser b, string fileName, string id)
        {
            foreach (Match tr in Regex.Matches(b.Html, "<tr\\b.*?</tr>", RegexOptions.Singleline))
                if (tr.Value.Contains(">" + fileName + "<"))
                    return Regex.Match(tr.Value, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
            throw new Exception("no row " + fileName);
        }

        [Fact]
        public void AdminWritesRootContent()
        {
            string file = Unique("p"), name = "关于" + file;
            long menuId = NewMenu(name, file);
            var b = site.Admin().Get("/manage/Page.aspx?MenuId=" + menuId);
            Assert.Contains(name, b.Text);
            string content = "<p>内容 " + file + "</p>";
            b.Post(new Dictionary<string, string> { { "PageContent", content } }, "UpDate");
            Assert.Contains("内容更新成功", b.Html);
            Assert.Equal(content, site.Sql("select PageContent from SinglePage where MenuId=@p0 and ParentId=0", menuId));
            Assert.Equal(content, b.Get("/manage/Page.aspx?MenuId=" + menuId).Value("PageContent"));
        }

        [Fact]
        public void RootPageIsCreatedOnFirstVisit()
        {
            string file = Unique("p");
            long menuId = NewMenu("新建" + file, file, rootPage: false);
            site.Admin().Get("/manage/Page.aspx?MenuId=" + menuId);
            Assert.Equal("新建" + file, site.Sql("select Title from SinglePage where MenuId=@p0 and ParentId=0 and FileName=@p1", menuId, file));
        }

        [Fact]
        public void AdminAddsAndEditsChildPage()
        {
            string file = Unique("p"), child = Unique("c");
            long menuId = NewMenu("单页" + file, file);
            var b = site.Admin().Get("/manage/PageChild.aspx?MenuId=" + menuId);
            b.Post(button: RowButton(b, file, "AddButton"));
            Assert.Equal(PageId(file).ToString(), b.Value("ParentIdList"));
            b.Post(new Dictionary<string, string> { { "PageTitle", "子页" + child }, { "FileName", child }, { "OrderId", "3" }, { "PageContent", "<b>" + child + "</b>" } }, "Save");
            Assert.Contains("栏目添加成功", b.Html);
            Assert.Equal(PageId(file), Convert.ToInt64(site.Sql("select ParentId from SinglePage where FileName=@p0 and MenuId=@p1 and OrderId=3", child, menuId)));
            Assert.Contains("子页" + child, b.Text);

            b.Post(button: RowButton(b, child, "EditBt"));
            Assert.Equal("子页" + child, b.Value("PageTitle"));
            Assert.Equal("<b>" + child + "</b>", b.Value("PageContent"));
            b.Post(new Dictionary<string, string> { { "PageTitle", "改名" + child }, { "PageContent", "新内容" } }, "Save");
            Assert.Contains("子栏目编辑成功", b.Html);
            Assert.Equal("改名" + child, site.Sql("select Title from SinglePage where FileName=@p0", child));
            Assert.Equal("新内容", site.Sql("select PageContent from SinglePage where FileName=@p0", child));
        }

        [Fact]
        public void FileNameInUseIsRefused()
        {
            string file = Unique("p"), other = Unique("o");
            long menuId = NewMenu("单页" + file, file);
            NewMenu("别的" + other, other);
            var b = site.Admin().Get("/manage/PageChild.aspx?MenuId=" + menuId);
            b.Post(new Dictionary<string, string> { { "PageTitle", "重名" }, { "FileName", other } }, "Save");
            Assert.Contains("文件名已存在", b.Html);
            Assert.DoesNotContain("栏目添加成功", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from SinglePage where FileName=@p0", other));
        }

        [Fact]
        public void DeletingPageRemovesItsSubtree()
        {
            string file = Unique("p"), child = Unique("c"), grandchild = Unique("g"), sibling = Unique("s");
            long menuId = NewMenu("单页" + file, file);
            long childId = AddPage(menuId, PageId(file), "子", child, "");
            AddPage(menuId, childId, "孙", grandchild, "");
            AddPage(menuId, PageId(file), "兄弟", sibling, "");
            var b = site.Admin().Get("/manage/PageChild.aspx?MenuId=" + menuId);
            Assert.Equal("", RowButton(b, file, "DelBt"));
            b.Post(button: RowButton(b, child, "DelBt"));
            Assert.Contains("栏目删除成功", b.Html);
            Assert.Equal(2L, site.Sql("select count(*) from SinglePage where MenuId=@p0", menuId));
            Assert.Equal(0L, site.Sql("select count(*) from SinglePage where FileName in (@p0,@p1)", child, grandchild));
            Assert.DoesNotContain(">" + grandchild + "<", b.Html);
        }
    }
}
