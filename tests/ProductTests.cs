/*
 * End-to-end tests for the product section of the site. Each test drives admin or visitor pages
 * through a Browser from the shared SiteFixture, then checks both the returned HTML and the rows
 * it reads back with site.Sql. Rows are often seeded directly with SQL through Insert and
 * NewProduct. NewMenu instead goes through the menu admin page, so the root class and config row
 * it gets are created by the site itself. Every test builds its own menu and names from Word so
 * that tests sharing the one database don't collide.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    /// <summary>
    /// Puts these tests in the xUnit "site" collection, so they share one SiteFixture instance and
    /// its database and do not run in parallel with each other.
    /// </summary>
    [Collection("site")]
    public class ProductTests
    {
        /// <summary>
        /// Shared across every test in the collection; its database keeps rows from earlier tests,
        /// which is why lookups go by freshly made names or ids.
        /// </summary>
        readonly SiteFixture site;
        /// <summary>
        /// xUnit passes in the collection's single fixture instance.
        /// </summary>
        public ProductTests(SiteFixture site)
        {
            this.site = site;
            // the site creates its database on first use; site.Sql before that would make an empty file
            site.NewBrowser().Get("/search.aspx?key=x");
        }

        /// <summary>
        /// Tests rely on each call giving a different value, since NewMenu finds its menu by
        /// FileName and expects one row.
        /// </summary>
        static string Word() { return Unique("p"); }

        /// <summary>
        /// Appending last_insert_rowid() returns the key of the row just inserted by this same
        /// command; the cast requires Sql to hand back that scalar as a boxed long.
        /// </summary>
        long Insert(string sql, params object[] args)
        {
            return (long)site.Sql(sql + "; select last_insert_rowid();", args);
        }

        /// <summary>A product menu added through Menu.aspx (which adds its root class and config row); its MenuId.</summary>
        long NewMenu(Browser b, string file)
        {
            // The menu name is a fixed prefix plus the file name, which the visitor test later
            // expects inside an h2; the form keys mix plain names and ctl00$ContentPlaceHolder1$
            // names to match the controls the page renders.
            b.Get("/manage/Menu.aspx").Post(new Dictionary<string, string> {
                { "MenuName", "产品" + file }, { "ctl00$ContentPlaceHolder1$FileName", file }, { "OrderId", "0" },
                { "LocationList", "1" }, { "AttributerList", "3" }, { "Href", "" } }, "Add");
            // The row is written by the site, not by this connection, so it is found by FileName
            // rather than by last_insert_rowid; a reused FileName would make this lookup
            // ambiguous.
            return (long)site.Sql("select MenuId from menu where FileName=@p0", file);
        }

        long Root(long menu)
        {
            // The root class is the one with ParentId 0; tests hang their subclasses and products
            // under it.
            return (long)site.Sql("select ProductClassId from ProductClass where MenuId=@p0 and ParentId=0", menu);
        }

        void Configure(long menu, params string[] captions)
        {
            // Writes the config row directly, bypassing Product.aspx; AttributeNum becomes the
            // caption count and only the first two captions are stored, so callers must pass at
            // least two.
            site.Sql("update ProductConfig set AttributeNum=@p1, Attribute0=@p2, Attribute1=@p3 where MenuId=@p0", menu, captions.Length, captions[0], captions[1]);
        }

        long NewProduct(long menu, long cls, string name, string addTime = "2020-01-01 10:00:00")
        {
            // Seeds fixed values (number 'N1', price 10, picture paths, attributes 'a0'/'a1'),
            // which AdminEditsAProduct uses to prove untouched fields survive an edit; addTime
            // lets the paging test control order.
            return Insert("insert into Product(ProductClassId,MenuId,ProductName,ProductNumber,Price,PicPathSmall,PicPathBig,Attribute0,Attribute1,AddTime,SiteLanguage) " +
                "values(@p0,@p1,@p2,'N1',10,'/UpLoad/s.jpg','/UpLoad/b.jpg','a0','a1',@p3,0)", cls, menu, name, addTime);
        }


        [Fact]
        public void AdminConfiguresTwoAttributes()
        {
            var b = site.Admin();
            string file = Word();
            long menu = NewMenu(b, file);
            b.Get("/manage/Product.aspx?MenuId=" + menu);
            // A menu made through Menu.aspx starts with zero configured attributes.
            Assert.Equal("0", b.Value("AttributeNum"));
            // Attribute2 is posted although only two attributes are requested; the final query
            // shows it is not stored.
            b.Post(new Dictionary<string, string> { { "AttributeNum", "2" }, { "Attribute0", "产地" }, { "Attribute1", "重量" }, { "Attribute2", "unused" } }, "Save");
            Assert.Contains("配置更新成功！", b.Html);
            Assert.Equal("2", b.Value("AttributeNum"));
            Assert.Equal("重量", b.Value("Attribute1"));
            Assert.Equal(2, Convert.ToInt32(site.Sql("select AttributeNum from ProductConfig where MenuId=@p0", menu)));
            // One concatenated read checks all three slots: the third holds a single space rather
            // than the posted 'unused'.
            Assert.Equal("产地|重量| ", site.Sql("select Attribute0||'|'||Attribute1||'|'||Attribute2 from ProductConfig where MenuId=@p0", menu));
        }

        [Fact]
        public void AnEmptyAttributeCaptionIsRefused()
        {
            var b = site.Admin();
            long menu = NewMenu(b, Word());
            b.Get("/manage/Product.aspx?MenuId=" + menu);
            // A caption of only whitespace is treated as empty.
            b.Post(new Dictionary<string, string> { { "AttributeNum", "2" }, { "Attribute0", "产地" }, { "Attribute1", " " } }, "Save");
            Assert.Contains("请填写每个属性的名称", b.Html);
            Assert.DoesNotContain("配置更新成功！", b.Html);
            // Nothing was written, so AttributeNum is still the 0 it got at creation.
            Assert.Equal(0, Convert.ToInt32(site.Sql("select AttributeNum from ProductConfig where MenuId=@p0", menu)));
        }

        [Fact]
        public void FirstVisitAddsTheMissingRootClassAndConfig()
        {
            string file = Word();
            // The menu row is inserted directly, so no root class or config row exists until
            // Product.aspx is visited.
            long menu = Insert("insert into menu(MenuName,FileName,Attributer,Target,Show,SiteLanguage) values('货架',@p0,3,'_self',1,0)", file);
            var b = site.Admin().Get("/manage/Product.aspx?MenuId=" + menu);
            // A second visit; the counts of exactly one below show it adds no duplicates.
            b.Get("/manage/Product.aspx?MenuId=" + menu);
            // The root class takes its ClassName from the menu's MenuName and its FileName from
            // the menu's FileName.
            Assert.Equal(1L, site.Sql("select count(*) from ProductClass where MenuId=@p0 and ParentId=0 and ClassName='货架' and FileName=@p1 and SiteLanguage=0", menu, file));
            Assert.Equal(1L, site.Sql("select count(*) from ProductConfig where MenuId=@p0 and AttributeNum=0", menu));
        }

        [Fact]
        public void AdminAddsAndEditsAClass()
        {
            var b = site.Admin();
            string file = Word(), cls = Word(), renamed = Word();
            long menu = NewMenu(b, file), root = Root(menu);
            b.Get("/manage/ProductClass.aspx?MenuId=" + menu);
            // ClassList selects the parent, so choosing the root makes the new class a first-level
            // child.
            b.Post(new Dictionary<string, string> { { "ClassList", root.ToString() }, { "ctl00$ContentPlaceHolder1$ClassName", "绿茶" },
                { "ctl00$ContentPlaceHolder1$FileName", cls }, { "ctl00$ContentPlaceHolder1$OrderId", "3" } }, "AddClass");
            Assert.Contains("分类添加成功！", b.Html);
            // The class grid shows the new child class name prefixed with ┠.
            Assert.Contains("┠绿茶", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from ProductClass where FileName=@p0 and ClassName='绿茶' and ParentId=@p1 and MenuId=@p2 and OrderId=3 and SiteLanguage=0", cls, root, menu));

            // RowOf yields the control-name prefix of the grid row whose HTML contains the given
            // text; appending EditBt presses that row's Edit button.
            b.Post(button: RowOf(b, "ProductClassList", "┠绿茶") + "EditBt");
            // In edit mode the name sits in a text box, so the row is found again by its value
            // attribute.
            string row = RowOf(b, "ProductClassList", "value=\"绿茶\"");
            string orderBox = Regex.Match(b.Html, "name=\"(" + Regex.Escape(row) + "ctl\\d+)\"").Groups[1].Value; // the OrderId column's box
            b.Post(new Dictionary<string, string> { { row + "ClassName", "红茶" }, { orderBox, "7" }, { row + "FileName", renamed } }, row + "UpdateBt");
            Assert.Contains("分类编辑成功！", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from ProductClass where FileName=@p0 and ClassName='红茶' and OrderId=7 and ParentId=@p1", renamed, root));
        }

        [Fact]
        public void AClassFileNameInUseIsRefused()
        {
            var b = site.Admin();
            string file = Word();
            long menu = NewMenu(b, file);
            b.Get("/manage/ProductClass.aspx?MenuId=" + menu);
            // The posted FileName is the menu's own, already used by the root class.
            b.Post(new Dictionary<string, string> { { "ClassList", Root(menu).ToString() }, { "ctl00$ContentPlaceHolder1$ClassName", "同名" },
                { "ctl00$ContentPlaceHolder1$FileName", file }, { "ctl00$ContentPlaceHolder1$OrderId", "0" } }, "AddClass");
            Assert.Contains("文件名已存在", b.Html);
            Assert.DoesNotContain("分类添加成功！", b.Html);
            // Still only the root class holds that FileName.
            Assert.Equal(1L, site.Sql("select count(*) from ProductClass where FileName=@p0", file));
        }

        [Fact]
        public void DeletingAClassRemovesItsSubclassesAndTheirProducts()
        {
            var b = site.Admin();
            string w = Word();
            long menu = NewMenu(b, w), root = Root(menu);
            // Builds root → A → C, with one product in C and one directly in root.
            long a = Insert("insert into ProductClass(ParentId,ClassName,FileName,MenuId,SiteLanguage) values(@p0,@p1,@p2,@p3,0)", root, "A" + w, w + "a", menu);
            long c = Insert("insert into ProductClass(ParentId,ClassName,FileName,MenuId,SiteLanguage) values(@p0,@p1,@p2,@p3,0)", a, "C" + w, w + "c", menu);
            long inC = NewProduct(menu, c, "inC"), inRoot = NewProduct(menu, root, "inRoot");
            b.Get("/manage/ProductClass.aspx?MenuId=" + menu);
            // Only A's delete button is pressed; C goes with it as A's subclass.
            b.Post(button: RowOf(b, "ProductClassList", "┠A" + w) + "DelBt");
            Assert.Contains("分类删除成功！", b.Html);
            // Deletion cascades from A down to C and C's products, but the root and its product
            // stay.
            Assert.Equal(0L, site.Sql("select count(*) from ProductClass where ProductClassId in (@p0,@p1)", a, c));
            Assert.Equal(0L, site.Sql("select count(*) from Product where ProductId=@p0", inC));
            Assert.Equal(1L, site.Sql("select count(*) from Product where ProductId=@p0", inRoot));
            Assert.Equal(1L, site.Sql("select count(*) from ProductClass where ProductClassId=@p0", root));
        }

        [Fact]
        public void AdminAddsAProductThatVisitorsSeeOnBothPagesAndTheHomeModule()
        {
            var b = site.Admin();
            string file = Word(), cls = Word(), name = "龙井" + Word();
            long menu = NewMenu(b, file);
            Configure(menu, "产地", "重量");
            // The class is inserted directly, with the root as parent.
            long clsId = Insert("insert into ProductClass(ParentId,ClassName,FileName,MenuId,SiteLanguage) values(@p0,'绿茶',@p1,@p2,0)", Root(menu), cls, menu);

            b.Get("/manage/ProductList.aspx?MenuId=" + menu);
            // The product form reflects the config written by Configure: the caption labels and
            // AttributeNum 2.
            Assert.Contains(">产地</span>", b.Html);
            Assert.Equal("2", b.Value("AttributeNum"));
            // Picture paths are posted as plain text fields under a per-menu folder; no file is
            // uploaded.
            string small = "/UpLoad/" + menu + "/small/s.jpg", big = "/UpLoad/" + menu + "/big/b.jpg";
            b.Post(new Dictionary<string, string> { { "ProductClassList", clsId.ToString() }, { "ProductName", name }, { "ProductNumber", "LJ-01" },
                { "Price", "0.5" }, { "PicSmall", small }, { "PicBig", big }, { "Attribute0", "杭州" }, { "Attribute1", "250g" },
                { "ProductShortContent", "明前茶" }, { "ProductContent", "<p>好茶</p>" } }, "Save");
            Assert.Contains("产品添加成功！", b.Html);
            Assert.Contains(name, b.Html);
            // Attribute2 was not posted and is stored as a single space.
            long id = (long)site.Sql("select ProductId from Product where ProductName=@p0 and ProductClassId=@p1 and MenuId=@p2 and ProductNumber='LJ-01' and Price=0.5 " +
                "and PicPathSmall=@p3 and PicPathBig=@p4 and Attribute0='杭州' and Attribute1='250g' and Attribute2=' ' and ProductShortContent='明前茶' and ProductContent='<p>好茶</p>' and SiteLanguage=0",
                name, clsId, menu, small, big);

            // A new browser carries no admin session, so this reads the page as a visitor.
            var v = site.NewBrowser().Get("/product.aspx?FileName=" + file + "&Language=0");
            // The detail link uses the class's FileName, not the menu's, and its ampersands appear
            // HTML-encoded as &amp;.
            string link = string.Format("productDetail.aspx?FileName={0}&amp;Language=0&amp;Id={1}", cls, id);
            Assert.Contains(link, v.Html);
            Assert.Contains(name, v.Html);
            // Price 0.5 is rendered with two decimals as ￥0.50.
            Assert.Contains("￥0.50", v.Html);
            Assert.Contains("<h2>产品" + file + "</h2>", v.Html);
            Assert.Contains("_GoodsCount\">0</span>", v.Html);
            Assert.Contains("_Gross\">￥0.00</span>", v.Html);
            // On the list page CartOpen gets 0,0, whereas the detail page below passes the product
            // id.
            Assert.Contains("return CartOpen(0,0);", v.Html);

            v.Get("/productDetail.aspx?FileName=" + cls + "&Id=" + id + "&Language=0");
            Assert.Contains(name + "</span></h2>", v.Html);
            Assert.Contains("<span>产地：</span", v.Html);
            Assert.Contains("<span class=\"attribute0\">杭州</span>", v.Html);
            Assert.Contains("<span>重量：</span", v.Html);
            // With two attributes configured, no attribute2 element is rendered.
            Assert.DoesNotContain("attribute2", v.Html);
            Assert.Contains(">LJ-01</span>", v.Html);
            Assert.Contains(">￥0.50</span>", v.Html);
            Assert.Contains("<p>好茶</p>", v.Html);
            Assert.Contains("src=\"" + big + "\"", v.Html);
            Assert.Contains("return CartOpen(" + id + ",0);", v.Html);

            // ClearCacheButton is posted from the admin's current page before the home page is
            // read, so the home module shows the new product.
            b.Post(button: "ClearCacheButton");
            v.Get("/Index.aspx");
            Assert.Contains(link, v.Html);
        }

        [Fact]
        public void AProductWithAnEmptyAttributeIsRefused()
        {
            var b = site.Admin();
            string name = Word();
            long menu = NewMenu(b, Word());
            Configure(menu, "产地", "重量");
            b.Get("/manage/ProductList.aspx?MenuId=" + menu);
            // Attribute1 is left empty while two attributes are configured; the error quotes that
            // attribute's caption.
            b.Post(new Dictionary<string, string> { { "ProductName", name }, { "Price", "1" }, { "Attribute0", "杭州" }, { "Attribute1", "" } }, "Save");
            Assert.Contains("必须填写: 重量", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from Product where ProductName=@p0", name));
        }

        [Fact]
        public void AdminEditsAProduct()
        {
            var b = site.Admin();
            string name = Word(), renamed = Word();
            long menu = NewMenu(b, Word()), root = Root(menu);
            Configure(menu, "产地", "重量");
            // A fixed AddTime lets the check below confirm an edit keeps it.
            long id = NewProduct(menu, root, name, "2020-03-04 05:06:07");
            b.Get("/manage/ProductList.aspx?MenuId=" + menu);
            b.Post(button: RowOf(b, "ProductList", ">" + name + "<") + "EditBt");
            Assert.Contains("value=\"编辑产品\"", b.Html);
            Assert.Equal(name, b.Value("ProductName"));
            Assert.Equal("a1", b.Value("Attribute1"));
            Assert.Equal("/UpLoad/s.jpg", b.Value("PicSmall"));
            // Only name, price and Attribute1 are posted; the query then checks that Attribute0,
            // class, AddTime and small picture keep their seeded values.
            b.Post(new Dictionary<string, string> { { "ProductName", renamed }, { "Price", "12.3" }, { "Attribute1", "500g" } }, "Save");
            Assert.Contains("产品更新成功！", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from Product where ProductId=@p0 and ProductName=@p1 and Price=12.3 and Attribute1='500g' and Attribute0='a0' " +
                "and ProductClassId=@p2 and AddTime='2020-03-04 05:06:07' and PicPathSmall='/UpLoad/s.jpg'", id, renamed, root));
        }

        [Fact]
        public void AdminSearchesAndDeletesProducts()
        {
            var b = site.Admin();
            string w = Word();
            long menu = NewMenu(b, w), root = Root(menu);
            long tea = NewProduct(menu, root, "tea" + w), cup = NewProduct(menu, root, "cup" + w);
            b.Get("/manage/ProductList.aspx?MenuId=" + menu);
            // Searching by the root class and the full unique name leaves only the tea product
            // matching.
            b.Post(new Dictionary<string, string> { { "SearchClassList", root.ToString() }, { "SearchKey", "tea" + w } }, "Search");
            Assert.Contains("tea" + w, b.Html);
            Assert.DoesNotContain("cup" + w, b.Html);
            b.Post(button: RowOf(b, "ProductList", ">tea" + w + "<") + "DelBt");
            Assert.Contains("产品删除成功！", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from Product where ProductId=@p0", tea));
            Assert.Equal(1L, site.Sql("select count(*) from Product where ProductId=@p0", cup));
        }

        [Fact]
        public void VisitorPagesThroughAClassAndItsSubclasses()
        {
            var b = site.Admin();
            string w = Word();
            long menu = NewMenu(b, w), root = Root(menu);
            long sub = Insert("insert into ProductClass(ParentId,ClassName,FileName,MenuId,SiteLanguage) values(@p0,'Sub',@p1,@p2,0)", root, w + "s", menu);
            var ids = new List<long>();
            // Nine products alternate between root (even i) and Sub (odd i), with AddTime seconds
            // 00 to 08, so ids[8] is newest and ids[0] oldest.
            for (int i = 0; i < 9; i++)
                ids.Add(NewProduct(menu, i % 2 == 0 ? root : sub, "item" + i + w, string.Format("2020-02-01 10:00:{0:00}", i)));
            var v = site.NewBrowser().Get("/product.aspx?FileName=" + w + "&Language=0");
            // The menu page includes subclass products; page one holds ids[8] and ids[1] but not
            // ids[0], which with nine items fits eight per page, newest first.
            Assert.Contains("Id=" + ids[8] + "\"", v.Html);
            Assert.Contains("Id=" + ids[1] + "\"", v.Html);
            Assert.DoesNotContain("Id=" + ids[0] + "\"", v.Html);
            v.Get("/product.aspx?FileName=" + w + "&Language=0&page=2");
            // Page 2 holds only the leftover oldest item, ids[0].
            Assert.Contains("Id=" + ids[0] + "\"", v.Html);
            Assert.DoesNotContain("Id=" + ids[1] + "\"", v.Html);
            // The Sub page lists only Sub's products: ids[1] is odd so it sits in Sub, while
            // ids[0] is in root.
            v.Get("/product.aspx?FileName=" + w + "s&Language=0");
            Assert.Contains("Id=" + ids[1] + "\"", v.Html);
            Assert.DoesNotContain("Id=" + ids[0] + "\"", v.Html);
        }

        [Fact]
        public void AMembersOnlyMenuAsksGuestsToSignIn()
        {
            var b = site.Admin();
            string w = Word();
            long menu = NewMenu(b, w), root = Root(menu);
            // Encrypt=1 is set straight on the menu row; guests then get the sign-in block instead
            // of product names on both pages.
            site.Sql("update menu set Encrypt=1 where MenuId=@p0", menu);
            Configure(menu, "产地", "重量");
            long id = NewProduct(menu, root, "secret" + w);
            var v = site.NewBrowser().Get("/product.aspx?FileName=" + w + "&Language=0");
            Assert.DoesNotContain("secret" + w, v.Html);
            Assert.Contains("DetailContent_PlealseLogin", v.Html);
            v.Get("/productDetail.aspx?FileName=" + w + "&Id=" + id + "&Language=0");
            Assert.DoesNotContain("secret" + w + "</span>", v.Html);
            Assert.Contains("DetailContent_PlealseLogin", v.Html);
        }
    

        [Fact]
        public void AClassRightCoversOnlyItsOwnStep()
        {
            var b = site.Admin();
            string w = Word();
            long menu = NewMenu(b, w), root = Root(menu);
            long a = Insert("insert into ProductClass(ParentId,ClassName,FileName,MenuId,SiteLanguage,OrderId) values(@p0,@p1,@p2,@p3,0,1)", root, "A" + w, w + "a", menu);
            long c = Insert("insert into ProductClass(ParentId,ClassName,FileName,MenuId,SiteLanguage,OrderId) values(@p0,@p1,@p2,@p3,0,2)", root, "C" + w, w + "c", menu);
            long inA = NewProduct(menu, a, "inA" + w), inC = NewProduct(menu, c, "inC" + w);
            // The rights string names class a twice; the asserts below show it lets this manager
            // rename class A and edit its products, but not delete A or its products, nor rename
            // class C.
            var m = ManagerWith(site, "3_" + a + "_d,3_" + a + "_a,").Get("/manage/ProductClass.aspx?MenuId=" + menu);
            m.Post(button: RowOf(m, "ProductClassList", "┠A" + w) + "DelBt");
            Assert.Equal(1L, site.Sql("select count(*) from ProductClass where ProductClassId=@p0", a));
            // Both classes are renamed in turn through their rows' Edit and Update buttons; only
            // A's rename is saved.
            foreach (string cls in new[] { "A", "C" })
            {
                string row = RowOf(m, "ProductClassList", "┠" + cls + w);
                m.Post(button: row + "EditBt").Post(new Dictionary<string, string> { { row + "ClassName", cls + "改" + w } }, row + "UpdateBt");
            }
            Assert.Equal("A改" + w, site.Sql("select ClassName from ProductClass where ProductClassId=@p0", a));
            Assert.Equal("C" + w, site.Sql("select ClassName from ProductClass where ProductClassId=@p0", c));

            // The delete request is refused, so the product in A remains.
            m.Get("/manage/ProductList.aspx?MenuId=" + menu).Post(button: RowOf(m, "ProductList", ">inA" + w + "<") + "DelBt");
            Assert.Equal(1L, site.Sql("select count(*) from Product where ProductId=@p0", inA));
            m.Post(button: RowOf(m, "ProductList", ">inA" + w + "<") + "EditBt");
            m.Post(new Dictionary<string, string> { { "ProductName", "改" + w } }, "Save");
            Assert.Equal("改" + w, site.Sql("select ProductName from Product where ProductId=@p0", inA));
            // Save is posted with EditId pointing at the product in C; it stays unchanged, so the
            // right is checked against the product being saved and not only against the form that
            // was opened.
            m.Post(new Dictionary<string, string> { { "ProductName", "改" + w }, { "EditId", inC.ToString() } }, "Save");
            Assert.Equal("inC" + w, site.Sql("select ProductName from Product where ProductId=@p0", inC));
        }

        [Fact]
        public void ManagerLackingTheRightCannotSaveTheConfig()
        {
            long menu = NewMenu(site.Admin(), Word());
            // An empty rights string: the page is requested, but Save leaves AttributeNum at 0.
            var b = ManagerWith(site, "").Get("/manage/Product.aspx?MenuId=" + menu);
            b.Post(new Dictionary<string, string> { { "AttributeNum", "1" }, { "Attribute0", "产地" } }, "Save");
            Assert.Equal(0, Convert.ToInt32(site.Sql("select AttributeNum from ProductConfig where MenuId=@p0", menu)));
        }
}
}
