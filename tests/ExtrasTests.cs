using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    [Collection("site")]
    public class ExtrasTests
    {
        readonly SiteFixture site;
        public ExtrasTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// Unique("") is used as a bare suffix, which keeps every title distinct.
        /// </summary>
        static string Key() { return Unique(""); }

        // Clicks a button of the grid row that shows the text.
        static Browser Click(Browser b, string rowText, string button)
        {
            // ((?!</tr>).)* keeps the match inside a single row. Singleline lets '.' span line
            // breaks. The NotEqual check fails early when no row shows the text.
            var row = Regex.Match(b.Html, "<tr[^>]*>((?!</tr>).)*" + Regex.Escape(rowText) + "((?!</tr>).)*</tr>", RegexOptions.Singleline).Value;
            Assert.NotEqual("", row);
            return b.Post(button: Regex.Match(row, "name=\"([^\"]*\\$" + button + ")\"").Groups[1].Value);
        }

        object Sql(string sql, params object[] args) { return site.Sql(sql, args); }

        [Fact]
        public void NoticesAreAddedEditedSearchedAndDeleted()
        {
            string k = Key(), title = "公告" + k;
            var b = site.Admin().Get("/manage/Notice.aspx");
            b.Post(new Dictionary<string, string> { { "NoticeTitle", title }, { "NoticeContent", "<p>内容" + k + "</p>" } }, "Save");
            Assert.Contains("公告添加成功", b.Html);
            Assert.Equal("<p>内容" + k + "</p>", Sql("select NoticeContent from Notice where Title=@p0 and SiteLanguage=0", title));

            Click(b, title, "EditBt");
            Assert.Equal(title, b.Value("NoticeTitle"));
            // A time that does not parse must block the update.
            b.Post(new Dictionary<string, string> { { "NoticeTitle", title + "改" }, { "AddTime", "不是时间" } }, "Save");
            Assert.DoesNotContain("公告更新成功", b.Html);
            b.Post(new Dictionary<string, string> { { "NoticeTitle", title + "改" }, { "AddTime", "2020-01-02 03:04:05" } }, "Save");
            Assert.Contains("公告更新成功", b.Html);
            // ||'' makes the stored time text so it can be compared with a string.
            Assert.Equal("2020-01-02 03:04:05", Sql("select AddTime||'' from Notice where Title=@p0", title + "改"));

            // The search key comes from the content, not the title. The Single check below
            // confirms exactly one row matched.
            b.Post(new Dictionary<string, string> { { "NoticeTitleKey", "内容" + k } }, "Search");
            Assert.Contains(title + "改", b.Html);
            Assert.Single(Regex.Matches(b.Html, "\\$EditBt\""));
            Click(b, title + "改", "DelBt");
            Assert.Contains("公告删除成功", b.Html);
            Assert.Equal(0L, Sql("select count(*) from Notice where Title like @p0", title + "%"));
        }

        [Fact]
        public void NoticePageShowsTheNoticeOfItsLanguage()
        {
            string title = "公告" + Key();
            site.Admin();
            long id = (long)Sql("insert into Notice (Title,NoticeContent,SiteLanguage) values (@p0,'<p>正文</p>',0); select last_insert_rowid()", title);
            var b = site.NewBrowser().Get("/NoticeDatail.aspx?Id=" + id + "&Language=0");
            Assert.Contains("<h2>" + title + "</h2>", b.Html);
            Assert.Contains("<p>正文</p>", b.Html);
            Assert.Matches("<title>\\s*" + title + " - ", b.Html);
            // The same id is not shown under language 1.
            Assert.DoesNotContain(title, b.Get("/NoticeDatail.aspx?Id=" + id + "&Language=1").Html);
        }

        [Fact]
        public void PollsAreAddedEditedAndDeleted()
        {
            string title = "投票" + Key();
            var b = site.Admin().Get("/manage/Vote.aspx");
            // The trailing newline adds no option, so the poll has 3 options. TypeList "true" is
            // stored as 1, and VoteNum is the number of labels.
            b.Post(new Dictionary<string, string> { { "VoteTitle", title }, { "TypeList", "true" }, { "LockedList", "false" },
                { "LabelStr", "甲\r\n乙\r\n丙\r\n" }, { "ValueStr", "0\r\n1\r\n2" } }, "Save");
            Assert.Contains("投票添加成功", b.Html);
            Assert.Equal("甲|乙|丙;0|1|2;3;1;0", Sql("select LabelStr||';'||ValueStr||';'||VoteNum||';'||Type||';'||Locked from Vote where Title=@p0", title));

            Click(b, title, "EditBt");
            Assert.Equal("甲\r\n乙\r\n丙", b.Value("LabelStr"));
            Assert.Equal("true", b.Value("TypeList"));
            // With 2 labels and 3 values, the values are cut down to 2, giving "5|6" and a VoteNum
            // of 2.
            b.Post(new Dictionary<string, string> { { "LockedList", "true" }, { "LabelStr", "甲\r\n乙" }, { "ValueStr", "5\r\n6\r\n7" } }, "Save");
            Assert.Contains("投票更新成功", b.Html);
            Assert.Equal("甲|乙;5|6;2;1;1", Sql("select LabelStr||';'||ValueStr||';'||VoteNum||';'||Type||';'||Locked from Vote where Title=@p0", title));

            Click(b, title, "DelBt");
            Assert.Contains("投票删除成功", b.Html);
            Assert.Equal(0L, Sql("select count(*) from Vote where Title=@p0", title));
        }

        // A visitor's session calling the poll web service as the page script does (JSON, session cookie kept).
        class Voter
        {
            readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
            readonly string url;
            public Voter(SiteFixture site) { url = site.BaseUrl + "/WS_Vote.asmx/"; }

            public string Call(string method, string json)
            {
                var r = http.PostAsync(url + method, new StringContent(json, Encoding.UTF8, "application/json")).Result;
                // The first quoted token, the wrapper key of the JSON reply, is skipped. The rest
                // are joined with '|'.
                return string.Join("|", Regex.Matches(r.Content.ReadAsStringAsync().Result, "\"([^\"]*)\"").Cast<Match>().Skip(1).Select(m => m.Groups[1].Value));
            }
            /// <summary>
            /// voteId is sent as a JSON string. valueList holds one flag per option, separated by
            /// '|'.
            /// </summary>
            public string Submit(long voteId, string flags) { return Call("Submit", "{\"voteId\":\"" + voteId + "\",\"valueList\":\"" + flags + "\"}"); }
        }

        long NewPoll()
        {
            site.Admin();
            // The poll starts with counts 5|0|2.
            return (long)Sql("insert into Vote (Title,VoteNum,Type,Locked,LabelStr,ValueStr,SiteLanguage) values (@p0,3,1,0,'a|b|c','5|0|2',0); select last_insert_rowid()", "投票" + Key());
        }

        [Fact]
        public void HomePageShowsTheNewestPollWhoseBoxVotes()
        {
            string title = "投票" + Key();
            site.Admin().Get("/manage/Vote.aspx").Post(new Dictionary<string, string> { { "VoteTitle", title }, { "TypeList", "true" },
                { "LockedList", "false" }, { "LabelStr", "甲\r\n乙\r\n丙" }, { "ValueStr", "0\r\n1\r\n2" } }, "Save");
            var home = site.NewBrowser().Get("/Index.aspx");
            var box = Regex.Match(home.Html, "<div id=\"([^\"]*)\" data-vote=\"(\\d+)\" data-service=\"/WS_Vote.asmx\"");
            Assert.True(box.Success);
            Assert.Contains("<div class=\"voteTitle\">" + title + "</div>", home.Html);
            Assert.Equal(3, Regex.Matches(home.Html, "type=\"checkbox\" name=\"" + box.Groups[1].Value + "_item\"").Count);
            Assert.Contains(">丙</label>", home.Html);
            Assert.Contains("onclick=\"VoteModuleVote(", home.Html);
            // the box's script sends one flag per option
            Assert.Equal("1|1|3", new Voter(site).Submit(long.Parse(box.Groups[2].Value), "1|0|1"));
            Assert.DoesNotContain(title, home.Get("/Index.aspx?Language=1").Html);

            // a locked poll shows its counts and no vote button
            Sql("update Vote set Locked=1 where Title=@p0", title);
            home.Get("/Index.aspx");
            // After locking, the count is shown next to each label instead of a vote button.
            Assert.Contains(">丙</label><span id=\"" + box.Groups[1].Value + "_c2\"> 3 票</span>", home.Html);
            Assert.DoesNotContain("onclick=\"VoteModuleVote(", home.Html);
        }

        [Fact]
        public void HomePageListsANewNoticeWhoseLinkOpensIt()
        {
            string k = Key(), title = "公告" + k;
            site.Admin().Get("/manage/Notice.aspx").Post(new Dictionary<string, string> { { "NoticeTitle", title }, { "NoticeContent", "<p>正文" + k + "</p>" } }, "Save");
            var b = site.NewBrowser().Get("/Index.aspx");
            var link = Regex.Match(b.Html, "<a href=\"(NoticeDatail\\.aspx\\?Id=\\d+)&amp;Language=0\">" + title + "</a>");
            Assert.True(link.Success);
            Assert.Contains("<p>正文" + k + "</p>", b.Get("/" + link.Groups[1].Value + "&Language=0").Html);
            Assert.DoesNotContain(title, b.Get("/Index.aspx?Language=1").Html);
        }

        [Fact]
        public void HomePageShowsTextAndLogoLinks()
        {
            string k = Key();
            var b = site.Admin().Get("/manage/FriendLink.aspx");
            b.Post(new Dictionary<string, string> { { "TypeList", "false" }, { "FriendLinkTitle", "文字" + k }, { "Url", "http://t" + k + ".example/" } }, "Save");
            b.Post(new Dictionary<string, string> { { "TypeList", "true" }, { "FriendLinkTitle", "图" + k }, { "Url", "http://l" + k + ".example/" },
                { "PicLogo", "/UpLoad/FriendLink/" + k + ".png" } }, "Save");
            var home = site.NewBrowser().Get("/Index.aspx");
            // Logo links are listed before text links.
            Assert.Contains("<li><a href=\"http://l" + k + ".example/\"><img src=\"/UpLoad/FriendLink/" + k + ".png\" alt=\"图" + k + "\" /></a></li>"
                + "<li><a href=\"http://t" + k + ".example/\">文字" + k + "</a></li>", home.Html);
            Assert.DoesNotContain(k, home.Get("/Index.aspx?Language=1").Html);
        }

        [Fact]
        public void VotesAddOneToEachChosenOption()
        {
            long id = NewPoll();
            // 5|0|2 plus 1|0|1 gives 6|0|3.
            Assert.Equal("6|0|3", new Voter(site).Submit(id, "1|0|1"));
            // A new Voter is a new session. The trailing empty flag is ignored, so 6|0|3 plus
            // 0|1|1 gives 6|1|4.
            Assert.Equal("6|1|4", new Voter(site).Submit(id, "0|1|1|"));
            Assert.Equal("6|1|4", Sql("select ValueStr from Vote where VoteId=@p0", id));
            Assert.Equal("6|1|4", new Voter(site).Call("VoteValueList", "{\"voteId\":\"" + id + "\"}"));
        }

        [Fact]
        public void SecondVoteInTheSameSessionIsNotCounted()
        {
            long id = NewPoll();
            var v = new Voter(site);
            // A single flag touches only the first option: 5 + 1 = 6.
            Assert.Equal("6|0|2", v.Submit(id, "1"));
            // The repeat in the same session returns a '+' after the first count, and the stored
            // values stay 6|0|2.
            Assert.Equal("6+|0|2", v.Submit(id, "1|1|1"));
            Assert.Equal("6|0|2", Sql("select ValueStr from Vote where VoteId=@p0", id));
        }

        [Fact]
        public void CustomTagsAreAddedEditedSearchedAndDeleted()
        {
            string k = Key(), name = "标签" + k;
            var b = site.Admin().Get("/manage/CustomTag.aspx");
            b.Post(new Dictionary<string, string> { { "CustomTagName", name }, { "CustomTagRemark", "备注" }, { "CustomTagContent", "<b>" + k + "</b>" } }, "Save");
            Assert.Contains("自定义标签添加成功", b.Html);
            Assert.Equal("<b>" + k + "</b>", Sql("select CustomTagContent from CustomTag where CustomTagName=@p0 and SiteLanguage=0", name));

            Click(b, name, "EditBt");
            Assert.Equal("备注", b.Value("CustomTagRemark"));
            b.Post(new Dictionary<string, string> { { "CustomTagRemark", "新备注" }, { "CustomTagContent", "<i>" + k + "</i>" } }, "Save");
            Assert.Contains("自定义标签更新成功", b.Html);
            // Both fields are concatenated so one scalar checks both.
            Assert.Equal("新备注<i>" + k + "</i>", Sql("select CustomTagRemark||CustomTagContent from CustomTag where CustomTagName=@p0", name));

            // The key includes markup, so the search matches on the stored content.
            b.Post(new Dictionary<string, string> { { "CustomTagNameKey", "<i>" + k } }, "Search");
            Assert.Single(Regex.Matches(b.Html, "\\$EditBt\""));
            Click(b, name, "DelBt");
            Assert.Contains("自定义标签删除成功", b.Html);
            Assert.Equal(0L, Sql("select count(*) from CustomTag where CustomTagName=@p0", name));
        }

        [Fact]
        public void TextAndLogoLinksAreAddedEditedAndDeleted()
        {
            string k = Key(), text = "文字" + k, logo1 = "logo1" + k, logo2 = "logo2" + k;
            var b = site.Admin().Get("/manage/FriendLink.aspx");
            // An empty title must be refused.
            b.Post(new Dictionary<string, string> { { "TypeList", "false" }, { "FriendLinkTitle", "" }, { "Url", "http://a.example/" } }, "Save");
            Assert.DoesNotContain("友情链接添加成功", b.Html);
            // The refused form keeps TypeList and Url, so only the title and description are set
            // again.
            b.Post(new Dictionary<string, string> { { "FriendLinkTitle", text }, { "friendLinkDescribe", "说明" } }, "Save");
            Assert.Contains("友情链接添加成功", b.Html);
            // A text link is stored with Type 0.
            Assert.Equal("0http://a.example/说明", Sql("select Type||Url||friendLinkDescribe from FriendLink where Title=@p0 and SiteLanguage=0", text));

            // the logo path goes into the hidden field as the UpLoad.aspx popup puts it there
            Click(b, text, "AddBt");
            foreach (var t in new[] { logo1, logo2 })
                b.Post(new Dictionary<string, string> { { "TypeList", "true" }, { "FriendLinkTitle", t }, { "Url", "http://" + k + ".example/" }, { "PicLogo", "/UpLoad/FriendLink/" + t + ".png" } }, "Save");
            // The second logo is posted from the page the first save returned.
            Assert.Equal("1/UpLoad/FriendLink/" + logo2 + ".png", Sql("select Type||LogoPath from FriendLink where Title=@p0", logo2));

            Click(b, logo1, "EditBt");
            Assert.Equal("true", b.Value("TypeList"));
            Assert.Contains("href=\"/UpLoad/FriendLink/" + logo1 + ".png\"", b.Html);
            b.Post(new Dictionary<string, string> { { "Url", "http://new.example/" } }, "Save");
            Assert.Contains("链接更新成功", b.Html);
            // The logo path is posted back unchanged, so the edit keeps it.
            Assert.Equal("http://new.example//UpLoad/FriendLink/" + logo1 + ".png", Sql("select Url||LogoPath from FriendLink where Title=@p0", logo1));

            foreach (var t in new[] { text, logo1, logo2 })
            {
                Click(b, t, "DelBt");
                Assert.Contains("友情链接删除成功", b.Html);
            }
            Assert.Equal(0L, Sql("select count(*) from FriendLink where Title like @p0", "%" + k));
        }

        [Fact]
        public void AManagerLackingTheLinkRightsCannotAddEditOrDeleteLinks()
        {
            string k = Key(), t = "链" + k;
            Sql("insert into FriendLink(Title,Type,Url,SiteLanguage) values(@p0,0,'http://a.example/',0)", t);
            // The test expects this right set to allow no add, edit or delete of a link.
            var b = ManagerWith(site, "C_FriendLink.aspx,").Get("/manage/FriendLink.aspx");
            Click(b, t, "DelBt");
            b.Post(new Dictionary<string, string> { { "FriendLinkTitle", "新" + k }, { "Url", "http://b.example/" } }, "Save");
            Click(b, t, "EditBt").Post(new Dictionary<string, string> { { "Url", "http://c.example/" } }, "Save");
            Assert.Equal(1L, Sql("select count(*) from FriendLink where Title=@p0 and Url='http://a.example/'", t));
            Assert.Equal(0L, Sql("select count(*) from FriendLink where Title=@p0", "新" + k));
        }

        [Fact]
        public void MissingVoteCountsAreSavedAsZero()
        {
            string title = "投票" + Key();
            var b = site.Admin().Get("/manage/Vote.aspx");
            b.Post(new Dictionary<string, string> { { "VoteTitle", title }, { "LabelStr", "甲\r\n乙\r\n丙" }, { "ValueStr", "4" } }, "Save");
            // Missing counts are filled with 0: 3 labels with one value give "4|0|0".
            Assert.Equal("4|0|0", Sql("select ValueStr from Vote where Title=@p0", title));
            Click(b, title, "EditBt");
            b.Post(new Dictionary<string, string> { { "LabelStr", "甲\r\n乙" }, { "ValueStr", "" } }, "Save");
            // An empty value list with 2 labels gives "0|0".
            Assert.Equal("0|0", Sql("select ValueStr from Vote where Title=@p0", title));
        }

        [Fact]
        public void ManagerWithoutTheAddOrEditRightSavesNoCustomTag()
        {
            string name = "标签" + Key();
            long id = (long)Sql("insert into CustomTag (CustomTagName,CustomTagContent,CustomTagRemark,SiteLanguage) values (@p0,'c','r',0); select last_insert_rowid()", name);
            // The only entry held is the c one for this page, and the test expects both saves to
            // be refused.
            var b = ManagerWith(site, "D_CustomTag.aspx_c,").Get("/manage/CustomTag.aspx");
            b.Post(new Dictionary<string, string> { { "CustomTagName", name + "新" } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            Click(b, name, "EditBt");
            b.Post(new Dictionary<string, string> { { "CustomTagRemark", "改" } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            // The like pattern catches both the original and any added copy. A single "r" means no
            // row was added and none was changed.
            Assert.Equal("r", Sql("select group_concat(CustomTagRemark) from CustomTag where CustomTagName like @p0", name + "%"));
        }

        [Fact]
        public void ManagerWithoutTheDeleteRightDeletesNoCustomTag()
        {
            string name = "标签" + Key();
            Sql("insert into CustomTag (CustomTagName,CustomTagContent,CustomTagRemark,SiteLanguage) values (@p0,'c','r',0)", name);
            Click(ManagerWith(site, "D_CustomTag.aspx_a,D_CustomTag.aspx_b,").Get("/manage/CustomTag.aspx"), name, "DelBt");
            Assert.Equal(1L, Sql("select count(*) from CustomTag where CustomTagName=@p0", name));
        }

        [Fact]
        public void ManagerWithoutTheRightsAddsEditsOrDeletesNoPoll()
        {
            long id = NewPoll();
            string title = (string)Sql("select Title from Vote where VoteId=@p0", id);
            // The only right held is on the notice page, so nothing may change on the poll page.
            var b = ManagerWith(site, "D_Notice.aspx_a,").Get("/manage/Vote.aspx");
            b.Post(new Dictionary<string, string> { { "VoteTitle", title + "新" }, { "TypeList", "true" }, { "LockedList", "false" }, { "LabelStr", "甲" } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            Click(b, title, "EditBt").Post(new Dictionary<string, string> { { "VoteTitle", title + "改" } }, "Save");
            Click(b, title, "DelBt");
            // A single unchanged title means nothing was added, renamed or deleted.
            Assert.Equal(title, Sql("select group_concat(Title) from Vote where Title like @p0", title + "%"));
        }

        [Fact]
        public void ManagerWithoutTheRightsAddsEditsOrDeletesNoNotice()
        {
            string title = "公告" + Key();
            Sql("insert into Notice (Title,NoticeContent,SiteLanguage) values (@p0,'<p>正文</p>',0)", title);
            // The only right held is on the poll page, so nothing may change on the notice page.
            var b = ManagerWith(site, "D_Vote.aspx_a,").Get("/manage/Notice.aspx");
            b.Post(new Dictionary<string, string> { { "NoticeTitle", title + "新" } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            Click(b, title, "EditBt").Post(new Dictionary<string, string> { { "NoticeTitle", title + "改" } }, "Save");
            Click(b, title, "DelBt");
            Assert.Equal(title, Sql("select group_concat(Title) from Notice where Title like @p0", title + "%"));
        }
    }
}
