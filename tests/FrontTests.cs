using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    /// <summary>
    /// Tests in one xunit collection run one after another, so they share the site and its database
    /// without running at the same time.
    /// </summary>
    [Collection("site")]
    public class FrontTests
    {
        readonly SiteFixture site;
        public FrontTests(SiteFixture site)
        {
            // xunit builds a new instance for every test, so the warm-up request below runs before
            // each test, not only the first.
            this.site = site;
            // the site creates its database on first use; site.Sql before that would make an empty file
            site.NewBrowser().Get("/search.aspx?key=x");
        }

        /// <summary>
        /// Rows are tagged with a fresh string so the asserts, DoesNotContain above all, only see
        /// what this test added to the shared database.
        /// </summary>
        static string Word() { return Unique("w"); }

        /// <summary>
        /// In SQLite, last_insert_rowid() is per connection, so it has to run in the same command
        /// as the insert to return this row's id.
        /// </summary>
        long Insert(string sql, params object[] args)
        {
            return (long)site.Sql(sql + "; select last_insert_rowid();", args);
        }

        /// <summary>
        /// Expected values come from the site's own App_Data files, so the tests follow config
        /// edits. The arguments go into the XPath unquoted. With no matching node, SelectSingleNode
        /// returns null and InnerText throws.
        /// </summary>
        string Setting(string file, string entry, string language, string key)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(site.SiteDir, "App_Data", file));
            return doc.SelectSingleNode(string.Format("//{0}[Language='{1}']/{2}", entry, language, key)).InnerText;
        }

        [Fact]
        public void VisitorOpensTheHomePageInEachLanguage()
        {
            string w = Word();
            // Only the shown language 0 menus may appear on the default page. The Show=0 menu and
            // the language 1 menu must not.
            Insert("insert into menu(MenuName,FileName,Attributer,Target,Show,SiteLanguage) values(@p0,@p1,2,'_self',1,0)", "Pics" + w, w + "p");
            // The & in this Href checks that the link is HTML-encoded as &amp; in the page.
            Insert("insert into menu(MenuName,FileName,Attributer,Href,Target,Show,SiteLanguage) values(@p0,@p1,901,'http://example.com/?a=1&b=2','_blank',1,0)", "Link" + w, w + "l");
            Insert("insert into menu(MenuName,FileName,Attributer,Target,Show,SiteLanguage) values(@p0,@p1,1,'_self',0,0)", "Hidden" + w, w + "h");
            Insert("insert into menu(MenuName,FileName,Attributer,Target,Show,SiteLanguage) values(@p0,@p1,3,'_self',1,1)", "Goods" + w, w + "g");
            long picClass = Insert("insert into PicClass(ClassName,FileName,SiteLanguage) values(@p0,@p1,0)", "PicClass" + w, w + "p");
            long pic = Insert("insert into Pic(PicClassId,Title,PicPathSmall,SiteLanguage) values(@p0,@p1,'/UpLoad/s.jpg',0)", picClass, "Pic" + w);
            long productClass = Insert("insert into ProductClass(ClassName,FileName,SiteLanguage) values(@p0,@p1,1)", "ProductClass" + w, w + "g");
            long product = Insert("insert into Product(ProductClassId,ProductName,ProductNumber,Price,SiteLanguage) values(@p0,@p1,'N1',12.5,1)", productClass, "Prod" + w);
            // the modules keep their lists cached; the admin clears the cache after adding content
            site.Admin().Post(button: "ClearCacheButton");

            var b = site.NewBrowser().Get("/Index.aspx");
            Assert.Equal(HttpStatusCode.OK, b.Status);
            Assert.Equal(Setting("Website.xml", "Info", "0", "WebsiteTitle"), Title(b));
            Assert.Contains(string.Format("<a href=\"pic.aspx?FileName={0}p&amp;Language=0\" target=\"_self\">Pics{0}</a>", w), b.Html);
            Assert.Contains(string.Format("<a href=\"http://example.com/?a=1&amp;b=2\" target=\"_blank\">Link{0}</a>", w), b.Html);
            Assert.DoesNotContain("Hidden" + w, b.Html);
            Assert.DoesNotContain("Goods" + w, b.Html);
            Assert.Contains(string.Format("href=\"picDetail.aspx?FileName={0}p&amp;Language=0&amp;Id={1}\"", w, pic), b.Html);
            Assert.Contains("Pic" + w, b.Html);
            Assert.DoesNotContain("Prod" + w, b.Html);

            b.Get("/Index.aspx?Language=1");
            Assert.Equal(Setting("Website.xml", "Info", "1", "WebsiteTitle"), Title(b));
            Assert.Contains(string.Format("<a href=\"product.aspx?FileName={0}g&amp;Language=1\" target=\"_self\">Goods{0}</a>", w), b.Html);
            Assert.DoesNotContain("Pic" + w, b.Html);
            Assert.Contains(string.Format("href=\"productDetail.aspx?FileName={0}g&amp;Language=1&amp;Id={1}\"", w, product), b.Html);
            Assert.Contains("Prod" + w, b.Html);
            // MoneyUnit is prefixed and the price keeps two decimals, so 12.5 shows as 12.50.
            Assert.Contains(Setting("MenuConfig.xml", "MenuConfig", "1", "MoneyUnit") + "12.50", b.Html);
        }

        static string Title(Browser b)
        {
            // Singleline lets the title span lines. A page with no title gives an empty string.
            return Regex.Match(b.Html, "<title>(.*?)</title>", RegexOptions.Singleline).Groups[1].Value.Trim();
        }

        [Fact]
        public void VisitorSearchesAndPagesThroughTheResults()
        {
            string w = Word();
            int pageSize = int.Parse(Setting("MenuConfig.xml", "MenuConfig", "0", "ArticlePageSize"));
            long articleClass = Insert("insert into ArticleClass(ClassName,FileName,SiteLanguage) values('News',@p0,0)", w + "a");
            var articles = new List<long>();
            // The pageSize + 2 articles, the single page and the picture class make pageSize + 4
            // hits. With a page size of 10, that is 10 on page one and 4 on page two.
            for (int i = 0; i < pageSize + 2; i++)
                articles.Add(Insert("insert into Article(ArticleClassId,Title,ArticleContent,SiteLanguage) values(@p0,@p1,'',0)", articleClass, "Article " + i + " " + w));
            Insert("insert into SinglePage(Title,FileName,PageContent,SiteLanguage) values('About',@p0,@p1,0)", w + "s", "text " + w + " text");
            Insert("insert into PicClass(ClassName,FileName,SiteLanguage) values(@p0,@p1,0)", "Gallery " + w, w + "c");
            long productClass = Insert("insert into ProductClass(ClassName,FileName,SiteLanguage) values('Shop',@p0,1)", w + "g");
            long product = Insert("insert into Product(ProductClassId,ProductName,ProductContent,SiteLanguage) values(@p0,'Tea',@p1,1)", productClass, "about " + w);

            var b = site.NewBrowser().Get("/Index.aspx");
            b.Post(new Dictionary<string, string> { { "SearchKey", w } }, button: "SearchModuleButton");
            Assert.EndsWith("/search.aspx", b.Url.AbsolutePath);
            Assert.Equal(w, b.Value("KeyTextBox"));
            var links = new List<string>();
            links.AddRange(Results(b));
            Assert.Equal(pageSize, links.Count);
            Assert.Contains("page.aspx?FileName=" + w + "s&Language=0", links);
            // The pager's event argument is the page number to show.
            Assert.Contains("pic.aspx?FileName=" + w + "c&Language=0", Results(b.Post(eventTarget: "SearchListPager", eventArgument: "2")));
            links.AddRange(Results(b));
            Assert.Equal(pageSize + 4, links.Count);
            foreach (long id in articles)
                Assert.Contains(string.Format("ArticleDetail.aspx?FileName={0}a&Language=0&Id={1}", w, id), links);

            // Only the language 1 product matches. Language 0 rows are left out even though they
            // contain the key.
            b.Get("/search.aspx?Language=1&key=" + w);
            Assert.Equal(new[] { string.Format("productDetail.aspx?FileName={0}g&Language=1&Id={1}", w, product) }, Results(b));
        }

        /// <summary>
        /// Only the first searchList is read, and no list gives an empty result. Hrefs stay as
        /// written in the HTML, not decoded, which is what the asserts expect.
        /// </summary>
        static List<string> Results(Browser b)
        {
            var list = new List<string>();
            var ul = Regex.Match(b.Html, "<ul class=\"searchList\">(.*?)</ul>", RegexOptions.Singleline);
            foreach (Match m in Regex.Matches(ul.Groups[1].Value, "<a href=\"([^\"]*)\""))
                list.Add(m.Groups[1].Value);
            return list;
        }

        [Fact]
        public void EmptyOrUnmatchedSearchShowsNoResults()
        {
            var b = site.NewBrowser().Get("/search.aspx");
            Assert.Equal(HttpStatusCode.OK, b.Status);
            // No key renders no list at all, while a key with no hits renders an empty one.
            Assert.DoesNotContain("searchList", b.Html);
            b.Post(new Dictionary<string, string> { { "KeyTextBox", Word() } }, button: "SearchButton");
            Assert.Equal(HttpStatusCode.OK, b.Status);
            Assert.Contains("<ul class=\"searchList\"></ul>", b.Html);
        }

        [Fact]
        public void ErrorPageRedirectsAsItsCodeSays()
        {
            var b = site.NewBrowser().Get("/error.aspx?Id=54");
            Assert.Equal("/message1.htm", b.Url.AbsolutePath);
            Assert.Equal(HttpStatusCode.OK, b.Status);
            // Redirects are off so the Location header pointing to another host is read, not
            // followed.
            var req = (HttpWebRequest)WebRequest.Create(site.BaseUrl + "/error.aspx?Id=55");
            req.AllowAutoRedirect = false;
            using (var resp = (HttpWebResponse)req.GetResponse())
                Assert.Equal("http://www.company.example/message.htm", resp.Headers["Location"]);
            b.Get("/error.aspx?Id=1");
            Assert.Equal("/error.aspx", b.Url.AbsolutePath);
            Assert.Contains("form1", b.Html);
        }

        [Fact]
        public void MemberSignsInAndOutThroughTheHomePageBox()
        {
            string name = Word();
            site.Sql("insert into member(MemberName,Password,RoleId,SiteLanguage) values(@p0,'E10ADC3949BA59ABBE56E057F20F883E',2,0)", name);
            var b = site.NewBrowser().Get("/Index.aspx");
            b.Post(new Dictionary<string, string> { { "MemberName", name }, { "Password", "123456" } }, button: "LoginBt");
            Assert.Contains("<b>" + name + "</b>", b.Html);
            b.Post(eventTarget: "OutLinkButton");
            Assert.DoesNotContain("<b>" + name + "</b>", b.Html);
            // Signing out also empties the name box.
            Assert.Equal("", b.Value("MemberName"));
        }
    }
}
