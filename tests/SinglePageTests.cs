/*
 * Exercises single-page menus: the admin content editor on Page.aspx, the child-page tree on
 * PageChild.aspx and the public page.aspx that visitors read. Each test inserts its own menu and
 * SinglePage rows straight into the shared SQLite database through site.Sql. It then drives the
 * pages with a browser and checks both the HTML and the rows left behind. Pages form a tree by
 * ParentId within one MenuId, and the root page has ParentId 0 and the menu's FileName. The rights
 * tests open the pages through ManagerWith with a right string such as "0_<page id>_a,", and they
 * check that a save or delete the manager may not make changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    [Collection("site")]
    public class SinglePageTests
    {
        readonly SiteFixture site;
        public SinglePageTests(SiteFixture site) { this.site = site; }


        // A single-page menu (kind 0) with its root page, the rows manage_Menu.Add_Click writes.
        long NewMenu(string name, string fileName, int encrypt = 0, bool rootPage = true)
        {
            // The insert and last_insert_rowid run in one command on one connection, so the id
            // read back belongs to this menu row; SQLite integers come back as long.
            long menuId = (long)site.Sql("insert into menu (MenuName,FileName,Attributer,Location,SiteLanguage,Encrypt,Show,Target,OrderId,Href)"
                + " values (@p0,@p1,0,1,0,@p2,1,'_self',0,''); select last_insert_rowid()", name, fileName, encrypt);
            // Passing rootPage false leaves the menu without its page, so a test can check that
            // the editor creates it.
            if (rootPage)
                site.Sql("insert into SinglePage (Title,FileName,MenuId,PageContent,SiteLanguage) values (@p0,@p1,@p2,'',0)", name, fileName, menuId);
            return menuId;
        }

        long PageId(string fileName)
        {
            // ExecuteScalar returns the id of the first matching row; if no row has this FileName
            // it returns null, and the unboxing cast to long throws.
            return (long)site.Sql("select SinglePageId from SinglePage where FileName=@p0", fileName);
        }

        long AddPage(long menuId, long parentId, string title, string fileName, string content, int orderId = 0)
        {
            // Writes a child page directly, without the admin form; callers pass the root's id or
            // another child's id as parentId, so the rows build a tree inside the menu.
            return (long)site.Sql("insert into SinglePage (ParentId,Title,FileName,PageContent,MenuId,OrderId,SiteLanguage) values (@p0,@p1,@p2,@p3,@p4,@p5,0);"
                + " select last_insert_rowid()", parentId, title, fileName, content, menuId, orderId);
        }

        // The full name of a button in the PageList row that shows fileName.
        static string RowButton(Browser b, string fileName, string id)
        {
            // Looks at each table row, matching lazily across line breaks, and takes the first row
            // whose cell text is exactly fileName. It then returns the name attribute in that row
            // that ends in '$' plus id. If that row has no such button the inner match fails and
            // the result is an empty string, which DeletingPageRemovesItsSubtree uses to show that
            // the root has no delete button.
            foreach (Match tr in Regex.Matches(b.Html, "<tr\\b.*?</tr>", RegexOptions.Singleline))
                if (tr.Value.Contains(">" + fileName + "<"))
                    return Regex.Match(tr.Value, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
            // Thrown only when no row shows the file name at all, as opposed to a row that has no
            // such button.
            throw new Exception("no row " + fileName);
        }

        [Fact]
        public void AdminWritesContentAndVisitorReadsIt()
        {
            string file = Unique("p"), name = "关于" + file;
            long menuId = NewMenu(name, file);
            // The editor opened with this menu id must show the root page's title, which NewMenu
            // set to the menu name.
            var b = site.Admin().Get("/manage/Page.aspx?MenuId=" + menuId);
            Assert.Contains(name, b.Text);
            string content = "<p>内容 " + file + "</p>";
            b.Post(new Dictionary<string, string> { { "PageContent", content } }, "UpDate");
            Assert.Contains("内容更新成功", b.Html);
            // The saved HTML must reach the root row exactly, and reloading the editor must return
            // it unchanged in the PageContent field.
            Assert.Equal(content, site.Sql("select PageContent from SinglePage where MenuId=@p0 and ParentId=0", menuId));
            Assert.Equal(content, b.Get("/manage/Page.aspx?MenuId=" + menuId).Value("PageContent"));

            var visitor = site.NewBrowser().Get("/page.aspx?FileName=" + file + "&Language=0");
            Assert.Contains(content, visitor.Html);
            // The visitor page's title must begin with the page name followed by " - ", with any
            // whitespace allowed after <title>.
            Assert.Matches("<title>\\s*" + name + " - ", visitor.Html);
        }

        [Fact]
        public void RootPageIsCreatedOnFirstVisit()
        {
            string file = Unique("p");
            long menuId = NewMenu("新建" + file, file, rootPage: false);
            // Only a GET of the editor, with no post, must insert the root row, using the menu
            // name as title and the menu's FileName.
            site.Admin().Get("/manage/Page.aspx?MenuId=" + menuId);
            Assert.Equal("新建" + file, site.Sql("select Title from SinglePage where MenuId=@p0 and ParentId=0 and FileName=@p1", menuId, file));
        }

        [Fact]
        public void AdminAddsAndEditsChildPage()
        {
            string file = Unique("p"), child = Unique("c");
            long menuId = NewMenu("单页" + file, file);
            var b = site.Admin().Get("/manage/PageChild.aspx?MenuId=" + menuId);
            // AddButton on the root's row must preselect the root as the parent in ParentIdList
            // before the child form is filled and saved.
            b.Post(button: RowButton(b, file, "AddButton"));
            Assert.Equal(PageId(file).ToString(), b.Value("ParentIdList"));
            b.Post(new Dictionary<string, string> { { "PageTitle", "子页" + child }, { "FileName", child }, { "OrderId", "3" }, { "PageContent", "<b>" + child + "</b>" } }, "Save");
            Assert.Contains("栏目添加成功", b.Html);
            // The new child is found by its file name, its menu and the OrderId 3 that was posted,
            // and its ParentId must equal the root's id.
            Assert.Equal(PageId(file), Convert.ToInt64(site.Sql("select ParentId from SinglePage where FileName=@p0 and MenuId=@p1 and OrderId=3", child, menuId)));
            Assert.Contains("子页" + child, b.Text);

            // EditBt on the child's row loads its title and content into the same form, so the
            // next Save updates the child instead of adding a new one.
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
            // The new child reuses the file name of another menu's root page; the save must be
            // refused and that name must still belong to exactly one row.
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
            // Builds root → child → grandchild plus a sibling under the root, which makes four
            // rows in this menu.
            long childId = AddPage(menuId, PageId(file), "子", child, "");
            AddPage(menuId, childId, "孙", grandchild, "");
            AddPage(menuId, PageId(file), "兄弟", sibling, "");
            var b = site.Admin().Get("/manage/PageChild.aspx?MenuId=" + menuId);
            Assert.Equal("", RowButton(b, file, "DelBt"));
            b.Post(button: RowButton(b, child, "DelBt"));
            Assert.Contains("栏目删除成功", b.Html);
            // Only the root and the sibling may remain: deleting the child also takes its
            // grandchild, so 4 − 2 = 2 rows.
            Assert.Equal(2L, site.Sql("select count(*) from SinglePage where MenuId=@p0", menuId));
            Assert.Equal(0L, site.Sql("select count(*) from SinglePage where FileName in (@p0,@p1)", child, grandchild));
            Assert.DoesNotContain(">" + grandchild + "<", b.Html);
        }
    
        [Fact]
        public void ChildPagesAppearInSideMenuAndBreadcrumb()
        {
            string file = Unique("p"), child = Unique("c"), second = Unique("s");
            long menuId = NewMenu("单页" + file, file);
            // The page added first gets OrderId 2 and the one added second gets 1, so listing the
            // second one first in the side menu shows the order comes from OrderId and not from
            // insertion.
            long childId = AddPage(menuId, PageId(file), "第二" + child, child, "<i>子页内容</i>", 2);
            AddPage(menuId, PageId(file), "第一" + second, second, "", 1);
            var b = site.NewBrowser().Get("/page.aspx?FileName=" + file + "&Language=0");
            string side = Regex.Match(b.Html, "<div class=\"sideMenu\">.*?</div>", RegexOptions.Singleline).Value;
            Assert.Contains("<a href=\"page.aspx?FileName=" + child + "&amp;Language=0\">第二" + child + "</a>", side);
            Assert.True(side.IndexOf(second) < side.IndexOf(child));

            b.Get("/page.aspx?FileName=" + child + "&Language=0");
            Assert.Contains("<i>子页内容</i>", b.Html);
            // On the child page the breadcrumb must run home, then the root page link, then the
            // child link, joined by &gt;, and the space before the root link's closing '>' is part
            // of the match.
            Assert.Contains("首页</a>&gt;<a href=\"page.aspx?FileName=" + file + "&amp;Language=0\" >单页" + file + "</a>&gt;<a href=\"page.aspx?FileName=" + child, b.Html);
        }

        [Fact]
        public void MembersOnlyPageShowsTheSignInBoxInstead()
        {
            string file = Unique("p"), member = Unique("m");
            // Passing encrypt 1 marks the menu members-only; the root content is set afterwards so
            // the test can check that a signed-out visitor does not see it.
            long menuId = NewMenu("会员" + file, file, encrypt: 1);
            site.Sql("update SinglePage set PageContent=@p0 where FileName=@p1", "<p>秘密" + file + "</p>", file);
            var b = site.NewBrowser().Get("/page.aspx?FileName=" + file + "&Language=0");
            Assert.DoesNotContain("秘密" + file, b.Html);
            Assert.Contains("请先登录", b.Text);

            // The role's RoleList entry '0_<root page id>,' is what must let the member read the
            // page.
            long roleId = (long)site.Sql("insert into memberRole (Title,SiteLanguage,RoleList) values (@p0,0,@p1); select last_insert_rowid()", member, "0_" + PageId(file) + ",");
            site.Sql("insert into member (MemberName,Password,RoleId,SiteLanguage) values (@p0,@p1,@p2,0)", member, "E1DB6F0379E148A24BE84916D1457BD0", roleId);
            // The member form's full field names are taken from the page with NameOf; after the
            // post, the same page must show the content and no sign-in prompt.
            b.Post(new Dictionary<string, string> { { b.NameOf("MemberLogin1$MemberName"), member }, { b.NameOf("MemberLogin1$Password"), "123456" } }, b.NameOf("MemberLogin1$LoginBt"));
            Assert.Contains("<p>秘密" + file + "</p>", b.Html);
            Assert.DoesNotContain("请先登录", b.Text);
        }

        [Fact]
        public void EditRightOnTheParentDoesNotLetAManagerSaveTheChild()
        {
            string file = Unique("p"), child = Unique("c");
            long menuId = NewMenu("单页" + file, file);
            long childId = AddPage(menuId, PageId(file), "子", child, "旧");
            // The manager holds only the parent's right with suffix _a; EditBt on the child still
            // loads it, but the save must be refused and the content must stay '旧'.
            var b = ManagerWith(site, "0_" + PageId(file) + "_a,").Get("/manage/PageChild.aspx?MenuId=" + menuId);
            b.Post(button: RowButton(b, child, "EditBt"));
            b.Post(new Dictionary<string, string> { { "PageContent", "新" } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            Assert.Equal("旧", site.Sql("select PageContent from SinglePage where SinglePageId=@p0", childId));
        }

        [Fact]
        public void AManagerWithoutTheRightOnTheRootPageSavesNoContent()
        {
            string file = Unique("p");
            long menuId = NewMenu("关于" + file, file);
            // An empty right string must stop the root content from being saved, and the column
            // must stay empty as NewMenu wrote it.
            var b = ManagerWith(site, "").Get("/manage/Page.aspx?MenuId=" + menuId);
            b.Post(new Dictionary<string, string> { { "PageContent", "改" } }, "UpDate");
            Assert.Contains("您无此权限", b.Html);
            Assert.Equal("", site.Sql("select PageContent from SinglePage where MenuId=@p0 and ParentId=0", menuId));
        }

        [Fact]
        public void ManagerWithoutTheDeleteRightOnAChildPageDeletesNothing()
        {
            string file = Unique("p"), child = Unique("c");
            long menuId = NewMenu("单页" + file, file);
            long childId = AddPage(menuId, PageId(file), "子", child, "旧");
            // The rights cover the parent with _b and the child with _a and _c; the delete post on
            // the child must leave its row in place.
            var b = ManagerWith(site, "0_" + PageId(file) + "_b,0_" + childId + "_a,0_" + childId + "_c,").Get("/manage/PageChild.aspx?MenuId=" + menuId);
            b.Post(button: RowButton(b, child, "DelBt"));
            Assert.Equal(1L, site.Sql("select count(*) from SinglePage where SinglePageId=@p0", childId));
        }
    }
}
