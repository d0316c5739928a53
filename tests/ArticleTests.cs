/*
 * Drives the site end to end through browsers that share one fixture and database: menus, classes
 * and articles are made in the back office or inserted straight with site.Sql, then read back on
 * the public pages, the admin search, the pager and the rights checks. File names and titles come
 * from Unique, so rows of other tests never match a lookup. Assertions check both the rendered
 * HTML and the database, finding rows by their unique FileName or Title. A button in a grid row is
 * reached by taking the row's name prefix from RowOf and appending the button name.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection share one SiteFixture instance and do not run in parallel
    /// with each other.
    /// </summary>
    [Collection("site")]
    public class ArticleTests
    {
        readonly SiteFixture site;
        public ArticleTests(SiteFixture site) { this.site = site; }


        /// <summary>Adds an article menu at Menu.aspx; returns its MenuId.</summary>
        long AddMenu(Browser b, string name, string fileName)
        {
            // LocationList and AttributerList both post key 1, which are keys of MenuProvider's
            // Location and Attributer lists; the two plain names and the prefixed one are the
            // field names as the page renders them.
            b.Get("/manage/Menu.aspx").Post(new Dictionary<string, string> {
                { "MenuName", name }, { "ctl00$ContentPlaceHolder1$FileName", fileName }, { "OrderId", "0" },
                { "LocationList", "1" }, { "AttributerList", "1" } }, "Add");
            // The menu's FileName is unique, so it finds the new row; unboxing the object that Sql
            // returns throws when no row matches. Other tests call ClassId(menuFile), so adding an
            // article menu is expected to create a root class with the menu's FileName.
            return (long)site.Sql("select MenuId from menu where FileName=@p0", fileName);
        }

        /// <summary>
        /// Returns the class id found by FileName; it throws when no class has that file name.
        /// </summary>
        long ClassId(string fileName) { return (long)site.Sql("select ArticleClassId from ArticleClass where FileName=@p0", fileName); }

        /// <summary>Adds a class under parentId at ArticleClass.aspx (the browser is on that page).</summary>
        static Browser AddClass(Browser b, long parentId, string name, string fileName)
        {
            // ClassList chooses the parent: the menu's root class id puts the new class at the top
            // of that menu's tree.
            return b.Post(new Dictionary<string, string> { { "ClassList", parentId.ToString() }, { "OrderId", "0" },
                { "ctl00$ContentPlaceHolder1$ClassName", name }, { "ctl00$ContentPlaceHolder1$FileName", fileName } }, "AddClass");
        }


        [Fact]
        public void ClassAndArticleAddedInTheBackOfficeAreReadOnThePublicPages()
        {
            // Unique names keep these rows apart from those of every other test using the same
            // database.
            string menuFile = Unique("art"), classFile = Unique("cls"), title = Unique("标题");
            var b = site.Admin();
            long menuId = AddMenu(b, "新闻", menuFile);

            b.Get("/manage/ArticleClass.aspx?MenuId=" + menuId);
            AddClass(b, ClassId(menuFile), "公司新闻", classFile);
            Assert.Contains("分类添加成功！", b.Html);
            long classId = ClassId(classFile);
            // The class list puts a tree marker before the names of child classes; stripping it
            // leaves the bare name between > and < so it can be matched.
            Assert.Contains(">公司新闻<", b.Html.Replace("　┠", ""));

            b.Get("/manage/Article.aspx?MenuId=" + menuId);
            b.Post(new Dictionary<string, string> { { "ArticleClassList", classId.ToString() }, { "ArticleTitle", title },
                { "Author", "张三" }, { "AddTime", "2020-03-04 05:06:07" }, { "ArticleContent", "<p>正文<b>加粗</b></p>" } }, "Save");
            Assert.Contains("文章添加成功！", b.Html);
            Assert.Contains(title, b.Html);
            // Matching on title, class, menu, author and time at once proves that every posted
            // field was stored as sent, not just that a row exists.
            long id = (long)site.Sql("select ArticleId from Article where Title=@p0 and ArticleClassId=@p1 and MenuId=@p2 and Author='张三' and AddTime='2020-03-04 05:06:07'", title, classId, menuId);

            // A new browser is not signed in, so it sees the public pages as a visitor; Language=0
            // is the default language id in Website.Languages.
            var v = site.NewBrowser().Get("/Article.aspx?FileName=" + menuFile + "&Language=0");
            Assert.Contains(title, v.Html);
            // Links in the HTML have their ampersands encoded as &amp;, so they are decoded before
            // matching the plain URL.
            Assert.Contains("ArticleDetail.aspx?FileName=" + classFile, v.Html.Replace("&amp;", "&"));
            v.Get("/ArticleDetail.aspx?FileName=" + classFile + "&Id=" + id + "&Language=0");
            Assert.Contains("<p>正文<b>加粗</b></p>", v.Html);
            Assert.Contains("张三", v.Text);
            Assert.Contains("2020-03-04", v.Text);
            Assert.Contains(title + " - 公司新闻", v.Html);
            Assert.Contains("Article.aspx?FileName=" + menuFile + "&Language=0", v.Html.Replace("&amp;", "&"));
            Assert.Contains("Article.aspx?FileName=" + classFile + "&Language=0", v.Html.Replace("&amp;", "&"));
        }

        /// <summary>
        /// Inserts straight into the table for language 0, bypassing the back office; the id is
        /// found again by title, so every title passed in must be unique.
        /// </summary>
        long AddArticle(long menuId, long classId, string title, string content = "", string addTime = "2021-01-01 00:00:00")
        {
            site.Sql("insert into Article (ArticleClassId, Title, Author, ArticleContent, MenuId, AddTime, SiteLanguage) values (@p0, @p1, 'a', @p2, @p3, @p4, 0)",
                classId, title, content, menuId, addTime);
            return (long)site.Sql("select ArticleId from Article where Title=@p0", title);
        }

        long AddClassRow(long menuId, long parentId, string fileName)
        {
            // @p2 fills both ClassName and FileName, so the class shows its file name as its name;
            // later tests find its row by ">" + file + "<".
            site.Sql("insert into ArticleClass (MenuId, ParentId, ClassName, FileName, SiteLanguage) values (@p0, @p1, @p2, @p2, 0)", menuId, parentId, fileName);
            return ClassId(fileName);
        }

        [Fact]
        public void SearchFindsArticlesOfTheClassSubtreeByTitleOrContent()
        {
            string menuFile = Unique("srch"), key = Unique("key");
            var b = site.Admin();
            long menuId = AddMenu(b, "搜索", menuFile);
            // Builds the tree root → a → a1 and root → other, so a search on a should reach a1
            // through a but never other.
            long a = AddClassRow(menuId, ClassId(menuFile), Unique("a")), a1 = AddClassRow(menuId, a, Unique("a1")), other = AddClassRow(menuId, ClassId(menuFile), Unique("b"));
            // inTitle holds the key in its title, inContent only in its content, neither nowhere,
            // and otherClass in its title but under the wrong class.
            string inTitle = Unique("t") + key, inContent = Unique("c"), neither = Unique("n"), otherClass = Unique("o") + key;
            AddArticle(menuId, a, inTitle);
            AddArticle(menuId, a1, inContent, "<p>" + key + "</p>");
            AddArticle(menuId, a, neither);
            AddArticle(menuId, other, otherClass);

            b.Get("/manage/Article.aspx?MenuId=" + menuId);
            Assert.Contains(neither, b.Html);
            // Searching class a for the key must match a's whole subtree by title or content, and
            // exclude other even though its title holds the key.
            b.Post(new Dictionary<string, string> { { "SearchClassList", a.ToString() }, { "SearchKey", key } }, "SearchBt");
            Assert.Contains(inTitle, b.Html);
            Assert.Contains(inContent, b.Html);
            Assert.DoesNotContain(neither, b.Html);
            Assert.DoesNotContain(otherClass, b.Html);
        }

        [Fact]
        public void ArticleIsEditedAndDeletedInTheBackOffice()
        {
            string menuFile = Unique("ed"), title = Unique("旧"), renamed = Unique("新");
            var b = site.Admin();
            long menuId = AddMenu(b, "编辑", menuFile);
            long id = AddArticle(menuId, ClassId(menuFile), title, "<p>旧内容</p>");

            b.Get("/manage/Article.aspx?MenuId=" + menuId);
            // RowOf gives the name prefix of the ArticleList row that contains the title; adding
            // EditBt names that row's edit button.
            b.Post(button: RowOf(b, "ArticleList", title) + "EditBt");
            Assert.Equal(title, b.Value("ArticleTitle"));
            Assert.Equal("<p>旧内容</p>", b.Value("ArticleContent"));
            b.Post(new Dictionary<string, string> { { "ArticleTitle", renamed }, { "ArticleContent", "<p>新内容</p>" } }, "Save");
            Assert.Contains("文章更新成功！", b.Html);
            // AddTime in the where clause shows that editing kept the original time of 2021-01-01
            // 00:00:00.
            Assert.Equal("<p>新内容</p>", site.Sql("select ArticleContent from Article where ArticleId=@p0 and Title=@p1 and AddTime='2021-01-01 00:00:00'", id, renamed));

            b.Post(button: RowOf(b, "ArticleList", renamed) + "DelBt");
            Assert.Contains("文章删除成功！", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from Article where ArticleId=@p0", id));
        }

        [Fact]
        public void ClassFileNameMustBeUniqueWhenAddedOrEdited()
        {
            string menuFile = Unique("uq"), classFile = Unique("c"), renamed = Unique("r");
            var b = site.Admin();
            long menuId = AddMenu(b, "唯一", menuFile);
            long root = ClassId(menuFile);
            b.Get("/manage/ArticleClass.aspx?MenuId=" + menuId);
            // menuFile is already the FileName of the menu's root class, so this add must be
            // refused and the count must stay at 1.
            AddClass(b, root, "分类", menuFile);
            Assert.DoesNotContain("分类添加成功！", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from ArticleClass where FileName=@p0", menuFile));
            AddClass(b, root, "分类", classFile);
            Assert.Contains("分类添加成功！", b.Html);

            // In view mode the row shows the file name as text; after EditBt the same row shows it
            // in an input, so 702 finds the row again by value="...".
            b.Post(button: RowOf(b, "ArticleClassList", ">" + classFile + "<") + "EditBt");
            string row = RowOf(b, "ArticleClassList", "value=\"" + classFile + "\"");
            b.Post(new Dictionary<string, string> { { row + "ClassName", "改名" }, { row + "FileName", menuFile } }, row + "UpdateBt");
            Assert.DoesNotContain("分类编辑成功！", b.Html);
            // The class still has its old FileName and the name 分类, so a clashing FileName rejects
            // the whole update, name change included.
            Assert.Equal(classFile, site.Sql("select FileName from ArticleClass where ClassName='分类' and MenuId=@p0", menuId));
            b.Post(new Dictionary<string, string> { { row + "ClassName", "改名" }, { row + "FileName", renamed } }, row + "UpdateBt");
            Assert.Contains("分类编辑成功！", b.Html);
            Assert.Equal(renamed, site.Sql("select FileName from ArticleClass where ClassName='改名' and MenuId=@p0", menuId));
        }

        [Fact]
        public void DeletingAClassRemovesItsSubclassesAndTheirArticles()
        {
            string menuFile = Unique("dl"), aFile = Unique("a");
            var b = site.Admin();
            long menuId = AddMenu(b, "删除", menuFile);
            long a = AddClassRow(menuId, ClassId(menuFile), aFile), a1 = AddClassRow(menuId, a, Unique("a1")), other = AddClassRow(menuId, ClassId(menuFile), Unique("b"));
            AddArticle(menuId, a, Unique("x"));
            AddArticle(menuId, a1, Unique("y"));
            AddArticle(menuId, other, Unique("z"));

            b.Get("/manage/ArticleClass.aspx?MenuId=" + menuId);
            b.Post(button: RowOf(b, "ArticleClassList", ">" + aFile + "<") + "DelBt");
            Assert.Contains("分类删除成功！", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from ArticleClass where ArticleClassId in (@p0, @p1)", a, a1));
            Assert.Equal(0L, site.Sql("select count(*) from Article where ArticleClassId in (@p0, @p1)", a, a1));
            Assert.Equal(1L, site.Sql("select count(*) from Article where ArticleClassId=@p0", other));
            // Two classes are left: the menu's root class and other.
            Assert.Equal(2L, site.Sql("select count(*) from ArticleClass where MenuId=@p0", menuId));
        }

        [Fact]
        public void ListPagerMovesToPageTwo()
        {
            string menuFile = Unique("pg");
            var b = site.Admin();
            long menuId = AddMenu(b, "分页", menuFile);
            var doc = new System.Xml.XmlDocument();
            doc.Load(System.IO.Path.Combine(site.SiteDir, "App_Data", "MenuConfig.xml"));
            // The page size for language 0 comes from the site's MenuConfig.xml, so the test
            // always makes exactly one page plus one article.
            int size = int.Parse(doc.SelectSingleNode("/Doc/MenuConfig[Language='0']/ArticlePageSize").InnerText);
            string oldest = Unique("oldest"), newest = Unique("newest");
            AddArticle(menuId, ClassId(menuFile), oldest, "", "2000-01-01 00:00:00");
            // With a size of 10: oldest, 9 mids and newest make 11 rows; listed newest first, page
            // 1 holds newest and the 9 mids and page 2 holds only oldest.
            for (int i = 1; i < size; i++) AddArticle(menuId, ClassId(menuFile), Unique("mid"), "", "2001-01-01 00:00:00");
            AddArticle(menuId, ClassId(menuFile), newest, "", "2002-01-01 00:00:00");

            var v = site.NewBrowser().Get("/Article.aspx?FileName=" + menuFile + "&Language=0");
            Assert.Contains(newest, v.Html);
            Assert.DoesNotContain(oldest, v.Html);
            // Takes the first numeric pager link whose href ends in page=2.
            string next = Regex.Match(v.Html, "href=\"([^\"]*page=2)\"").Groups[1].Value;
            // The href is attribute-encoded, so it is decoded; trimming the leading slash keeps
            // exactly one slash after the site root.
            v.Get("/" + System.Web.HttpUtility.HtmlDecode(next).TrimStart('/'));
            Assert.Contains(oldest, v.Html);
            Assert.DoesNotContain(newest, v.Html);
        }

        [Fact]
        public void MembersOnlyMenuShowsTheSignInBoxUnlessTheMembersGroupHoldsTheRight()
        {
            string menuFile = Unique("mo"), title = Unique("内部"), name = Unique("m");
            var b = site.Admin();
            long menuId = AddMenu(b, "内部", menuFile);
            // Encrypt=1 marks the menu members-only, so a visitor is blocked unless their group's
            // role list holds the right.
            site.Sql("update menu set Encrypt=1 where MenuId=@p0", menuId);
            long root = ClassId(menuFile), id = AddArticle(menuId, root, title, "<p>机密</p>");
            // The role list grants the token 1_<root>_a, with a trailing comma, for the menu's
            // root class.
            site.Sql("insert into memberRole (Title, SiteLanguage, RoleList) values (@p0, 0, @p1)", name, "1_" + root + "_a,");
            // Sign-in compares the stored Password with the hash of the typed password, so the row
            // must hold that hash of "pw".
            string hash = Md5("pw");
            site.Sql("insert into member (MemberName, Password, RoleId) values (@p0, @p1, (select RoleId from memberRole where Title=@p0))", name, hash);

            string list = "/Article.aspx?FileName=" + menuFile + "&Language=0", detail = "/ArticleDetail.aspx?FileName=" + menuFile + "&Id=" + id + "&Language=0";
            var v = site.NewBrowser().Get(list);
            Assert.Contains("请先登录", v.Text);
            Assert.DoesNotContain(title, v.Html);
            // NameOf finds the full rendered name of each login box field, and the post is made
            // through the login control's own button.
            v.Post(new Dictionary<string, string> { { v.NameOf("MemberLogin1$MemberName"), name }, { v.NameOf("MemberLogin1$Password"), "pw" } }, "MemberLogin1$LoginBt");
            Assert.Contains(title, v.Html);
            Assert.DoesNotContain("请先登录", v.Text);
            // The test expects the detail page to stay blocked for this member, so the _a right
            // opens the list but not the detail.
            v.Get(detail);
            Assert.Contains("请先登录", v.Text);
            Assert.DoesNotContain("机密", v.Html);
        }

        [Fact]
        public void ManagerCanNeitherEditNorDeleteAnArticleOfAClassWithoutTheRight()
        {
            string menuFile = Unique("rt"), title = Unique("t");
            long menuId = AddMenu(site.Admin(), "权限", menuFile);
            long mine = AddClassRow(menuId, ClassId(menuFile), Unique("m")), other = AddClassRow(menuId, ClassId(menuFile), Unique("o"));
            long id = AddArticle(menuId, other, title);
            // ManagerWith signs in a manager whose role list holds rights a, b and c only on class
            // mine, none on other.
            var b = ManagerWith(site, "1_" + mine + "_a,1_" + mine + "_b,1_" + mine + "_c,").Get("/manage/Article.aspx?MenuId=" + menuId);
            b.Post(button: RowOf(b, "ArticleList", title) + "EditBt");
            Assert.Equal(title, b.Value("ArticleTitle"));
            // The edit form opens, but saving must be refused with the no-rights message because
            // the article belongs to other.
            b.Post(new Dictionary<string, string> { { "ArticleClassList", mine.ToString() }, { "ArticleTitle", "改" + title } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            b.Post(button: RowOf(b, "ArticleList", title) + "DelBt");
            // The article keeps its title and its class other, so the refused delete changed
            // nothing.
            Assert.Equal(title, site.Sql("select Title from Article where ArticleId=@p0 and ArticleClassId=@p1", id, other));
        }

        [Fact]
        public void ManagerLackingTheRightCannotEditOrDeleteAClass()
        {
            string menuFile = Unique("rc"), file = Unique("c");
            long menuId = AddMenu(site.Admin(), "权限", menuFile);
            long cls = AddClassRow(menuId, ClassId(menuFile), file);
            // The manager holds only right f on cls, which allows neither the edit nor the delete
            // tried below.
            var b = ManagerWith(site, "1_" + cls + "_f,").Get("/manage/ArticleClass.aspx?MenuId=" + menuId);
            string row = RowOf(b, "ArticleClassList", ">" + file + "<");
            b.Post(button: row + "EditBt").Post(new Dictionary<string, string> { { row + "ClassName", "改" } }, row + "UpdateBt");
            // AddClassRow set ClassName to the file name, so an unchanged name shows the update
            // was refused.
            Assert.Equal(file, site.Sql("select ClassName from ArticleClass where ArticleClassId=@p0", cls));
            b.Get("/manage/ArticleClass.aspx?MenuId=" + menuId).Post(button: row + "DelBt");
            Assert.Equal(1L, site.Sql("select count(*) from ArticleClass where ArticleClassId=@p0", cls));
        }
    }
}
