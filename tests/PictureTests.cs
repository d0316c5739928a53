/*
 * These tests cover the picture module: uploading images through the popup, adding, editing,
 * searching and deleting pictures, managing the class tree, per-class manager rights, and the
 * public list and detail pages. `NewMenu` and `NewPic` seed a picture menu with its root class and
 * picture rows directly in the database, while uploads and saves go through the admin pages. A
 * menu's id comes back as a string and is parsed with `int.Parse` wherever a query needs a number.
 * Upload only works after the admin has opened `Pic.aspx` for a menu in the same session, because
 * the popup takes that menu from the session.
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
    public class PictureTests
    {
        readonly SiteFixture site;
        public PictureTests(SiteFixture site) { this.site = site; }

        // A 1x1 GIF.
        static readonly byte[] Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");


        /// <summary>A picture menu and its root class, as manage_Menu's Add_Click writes them; returns the MenuId.</summary>
        string NewMenu(string file, int encrypt = 0)
        {
            // The menu row uses the file name as both name and file name, with Attributer 2;
            // `encrypt` 1 makes the menu members-only.
            site.Sql("insert into menu (MenuName,FileName,Attributer,SiteLanguage,Encrypt,Show,Location,Target,OrderId,Href) values (@p0,@p0,2,0,@p1,1,1,'_self',0,'')", file, encrypt);
            string id = site.Sql("select MenuId from menu where FileName=@p0", file).ToString();
            // The root class has ParentId 0 and reuses the file name, so `ClassId(file)` finds it
            // later.
            site.Sql("insert into PicClass (MenuId,ParentId,ClassName,FileName,OrderId,SiteLanguage) values (@p0,0,@p1,@p1,0,0)", id, file);
            return id;
        }

        /// <summary>
        /// Looks a class up by its unique file name, so both root classes and subclasses can be
        /// found by the name they were given.
        /// </summary>
        string ClassId(string file) { return site.Sql("select PicClassId from PicClass where FileName=@p0", file).ToString(); }

        void NewPic(string menuId, string classId, string title, string addTime = "2020-01-01 00:00:00")
        {
            // Each picture gets fixed image paths and the body "<p>长</p>"; `addTime` lets tests
            // set the order of pictures that sort by date.
            site.Sql("insert into Pic (PicClassId,Title,PicShortContent,PicContent,PicPathSmall,PicPathBig,MenuId,AddTime,SiteLanguage) values (@p0,@p1,'短','<p>长</p>','/UpLoad/s.gif','/UpLoad/b.gif',@p2,@p3,0)",
                int.Parse(classId), title, int.Parse(menuId), addTime);
        }

        /// <summary>Uploads through the popup (the menu comes from the session) and returns the path it hands to UpLoadOk.</summary>
        static string Upload(Browser b, string type, string fileName)
        {
            // Posts the GIF bytes under the given file name, so the name's extension decides
            // whether the upload is accepted.
            b.Get("/manage/UpLoad.aspx?type=" + type).PostFile("PicUpLoad", fileName, Gif, "UploadBt");
            // On success the page calls `UpLoadOk` with the type and the saved path, and the path
            // is read out of that call; `null` means the call was not written.
            var m = Regex.Match(b.Html, "UpLoadOk\\('" + type + "','([^']*)'\\)");
            return m.Success ? m.Groups[1].Value : null;
        }


        [Fact]
        public void UploadedImageIsSavedUnderTheMenuAndHandedToTheForm()
        {
            string id = NewMenu(Unique("up"));
            var b = site.Admin().Get("/manage/Pic.aspx?MenuId=" + id);
            string path = Upload(b, "small", "photo.JPG");
            Assert.Contains("上传成功", b.Text);
            // The stored path lies under the menu's folder and the upload type, and the upper-case
            // ".JPG" is saved as lower-case ".jpg".
            Assert.Matches("^/UpLoad/" + id + "/small/[^/]+\\.jpg$", path);
            // Downloading the returned path gives back exactly the bytes that were uploaded.
            Assert.Equal(Gif, b.Bytes(path));
        }

        [Fact]
        public void UploadRefusesOtherFilesAndAMissingMenu()
        {
            string id = NewMenu(Unique("upx"));
            var b = site.Admin().Get("/manage/Pic.aspx?MenuId=" + id);
            Assert.Null(Upload(b, "big", "notes.txt"));
            Assert.Contains("图片格式错误，应为：.jpg|.gif|.png|.bmp", b.Text);
            // A refused upload leaves no folder for the menu.
            Assert.False(Directory.Exists(Path.Combine(site.SiteDir, "UpLoad", id)));

            var fresh = site.Admin();
            // A new admin session never opened `Pic.aspx`, so the popup has no menu and sends the
            // browser to the login page.
            Assert.Null(Upload(fresh, "big", "photo.gif"));
            Assert.EndsWith("/manage/Login.aspx", fresh.Url.AbsolutePath);
        }

        [Fact]
        public void AddedPictureIsListedInTheGridAndItsDetail()
        {
            string file = Unique("pic"), title = Unique("图片");
            string id = NewMenu(file);
            var b = site.Admin().Get("/manage/Pic.aspx?MenuId=" + id);
            string small = Upload(b, "small", "s.gif"), big = Upload(b, "big", "b.png");
            // The paths returned by both uploads are posted as the form's image fields together
            // with a fixed add time.
            b.Get("/manage/Pic.aspx?MenuId=" + id).Post(new Dictionary<string, string> {
                { "PicTitle", title }, { "PicSmall", small }, { "PicBig", big }, { "AddTime", "2030-05-06 07:08:09" },
                { "PicShortContent", "简介" + title }, { "PicContent", "<p>正文" + title + "</p>" } }, "Save");
            Assert.Contains("图文添加成功！", b.Html);
            Assert.Contains(title, b.Text);
            // The picture is found by title, menu, root class and the exact posted time, and its
            // small path must be the one the upload returned.
            Assert.Equal(small, site.Sql("select PicPathSmall from Pic where Title=@p0 and MenuId=@p1 and PicClassId=@p2 and AddTime='2030-05-06 07:08:09'", title, int.Parse(id), int.Parse(ClassId(file))));
            Assert.Equal(big, site.Sql("select PicPathBig from Pic where Title=@p0", title));
            string picId = site.Sql("select PicId from Pic where Title=@p0", title).ToString();

            var v = site.NewBrowser().Get("/pic.aspx?FileName=" + file + "&Language=0");
            Assert.Contains(title, v.Text);
            Assert.Contains(small, v.Html);
            // The public list links each picture to its detail page under the same file name.
            Assert.Contains("picDetail.aspx?FileName=" + file, v.Html);

            v.Get("/picDetail.aspx?FileName=" + file + "&Id=" + picId + "&Language=0");
            Assert.Contains(title, v.Text);
            Assert.Contains("正文" + title, v.Text);
            Assert.Contains("src=\"" + big + "\"", v.Html);

            // the home page's module lists the newest pictures once the admin has cleared the cache
            b.Post(button: "ClearCacheButton");
            v.Get("/Index.aspx?Language=0");
            // The home page module links the detail page with the escaped `&amp;` query and shows
            // the small image.
            Assert.Contains(string.Format("href=\"picDetail.aspx?FileName={0}&amp;Language=0&amp;Id={1}\"><img src=\"{2}\"", file, picId, small), v.Html);
        }

        [Fact]
        public void EditKeepsTheImagesWhenNoneIsUploaded()
        {
            string file = Unique("ed"), title = Unique("旧"), renamed = Unique("新");
            string id = NewMenu(file);
            NewPic(id, ClassId(file), title);
            var b = site.Admin().Get("/manage/Pic.aspx?MenuId=" + id);
            b.Post(button: RowOf(b, "PicList", title) + "EditBt");
            Assert.Equal(title, b.Value("PicTitle"));
            Assert.Equal("/UpLoad/s.gif", b.Value("PicSmall"));
            // Only the title is posted; the image fields keep the values the edit form was filled
            // with, and the stored paths below are unchanged.
            b.Post(new Dictionary<string, string> { { "PicTitle", renamed } }, "Save");
            Assert.Contains("图文更新成功！", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from Pic where Title=@p0", title));
            Assert.Equal("/UpLoad/s.gif|/UpLoad/b.gif", site.Sql("select PicPathSmall||'|'||PicPathBig from Pic where Title=@p0", renamed));
        }

        [Fact]
        public void SearchListsTheMatchingPicturesOnly()
        {
            string file = Unique("se"), key = Unique("key");
            string id = NewMenu(file);
            NewPic(id, ClassId(file), "甲" + key);
            NewPic(id, ClassId(file), "乙other");
            var b = site.Admin().Get("/manage/Pic.aspx?MenuId=" + id);
            // Before searching, the grid shows both pictures, so the later absence comes from the
            // search.
            Assert.Contains("乙other", b.Text);
            b.Post(new Dictionary<string, string> { { "SearchKey", key } }, "SearchBt");
            Assert.Contains("甲" + key, b.Text);
            Assert.DoesNotContain("乙other", b.Text);
        }

        [Fact]
        public void DeleteRemovesThePicture()
        {
            string file = Unique("de"), title = Unique("删");
            string id = NewMenu(file);
            NewPic(id, ClassId(file), title);
            var b = site.Admin().Get("/manage/Pic.aspx?MenuId=" + id);
            b.Post(button: RowOf(b, "PicList", title) + "DelBt");
            Assert.Contains("图文删除成功！", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from Pic where Title=@p0", title));
        }

        [Fact]
        public void ManagerCannotDeleteOrOverwriteAPictureOutsideTheirRights()
        {
            string file = Unique("ri"), sub = Unique("sub"), other = Unique("他"), own = Unique("己");
            string id = NewMenu(file);
            // A subclass under the root; the manager below gets a right only on this subclass.
            site.Sql("insert into PicClass (MenuId,ParentId,ClassName,FileName,SiteLanguage) values (@p0,@p1,'子',@p2,0)", int.Parse(id), int.Parse(ClassId(file)), sub);
            NewPic(id, ClassId(file), other);
            NewPic(id, ClassId(sub), own);
            // The right "2_<subclass id>_a," is the manager's whole item list.
            var b = ManagerWith(site, "2_" + ClassId(sub) + "_a,").Get("/manage/Pic.aspx?MenuId=" + id);
            // Deleting the root-class picture must fail, and the row count below shows it is still
            // there.
            b.Post(button: RowOf(b, "PicList", other) + "DelBt");
            Assert.Equal(1L, site.Sql("select count(*) from Pic where Title=@p0", other));
            // the edit of a picture in the other class, saved under the class the manager may edit
            b.Post(button: RowOf(b, "PicList", other) + "EditBt");
            // The edit moves the picture into the permitted class, but it is refused because it
            // started in a class the manager may not edit; it stays in the root class.
            b.Post(new Dictionary<string, string> { { "PicClassList", ClassId(sub) }, { "PicTitle", "改" + other } }, "Save");
            Assert.Contains("您无此权限", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from Pic where Title=@p0 and PicClassId=@p1", other, int.Parse(ClassId(file))));
            // A picture already in the permitted class saves normally.
            b.Post(button: RowOf(b, "PicList", own) + "EditBt");
            b.Post(new Dictionary<string, string> { { "PicTitle", "改" + own } }, "Save");
            Assert.Contains("图文更新成功！", b.Html);
        }

        [Fact]
        public void PagingASearchKeepsTheSearchedClass()
        {
            string file = Unique("sp"), sub = Unique("sub"), sib = Unique("sib");
            string id = NewMenu(file);
            // A sibling subclass holds one picture that the class search must not show.
            foreach (string f in new[] { sib, sub })
                site.Sql("insert into PicClass (MenuId,ParentId,ClassName,FileName,SiteLanguage) values (@p0,@p1,@p2,@p2,0)", int.Parse(id), int.Parse(ClassId(file)), f);
            // Twenty-one pictures in the searched class give the grid a second page to move to.
            for (int i = 0; i < 21; i++) NewPic(id, ClassId(sub), "子图" + i);
            NewPic(id, ClassId(sib), "旁图" + sib);
            var b = site.Admin().Get("/manage/Pic.aspx?MenuId=" + id);
            b.Post(new Dictionary<string, string> { { "SearchClassList", ClassId(sub) } }, "SearchBt");
            // Paging to 2 and back to 1 must keep the searched class selected and the sibling's
            // picture out of the list.
            b.Post(eventTarget: "PicList", eventArgument: "Page$2").Post(eventTarget: "PicList", eventArgument: "Page$1");
            Assert.Equal(ClassId(sub), b.Value("SearchClassList"));
            Assert.Contains("子图", b.Text);
            Assert.DoesNotContain("旁图" + sib, b.Text);
        }

        [Fact]
        public void ClassIsAddedUnderAParentAndItsFileNameMustBeNew()
        {
            string file = Unique("cl"), sub = Unique("sub");
            string id = NewMenu(file);
            var b = site.Admin().Get("/manage/PicClass.aspx?MenuId=" + id);
            var add = new Dictionary<string, string> { { "ClassList", ClassId(file) }, { "ClassName", "子类" + sub }, { "ctl00$ContentPlaceHolder1$FileName", sub }, { "OrderId", "3" } };
            // The same form is posted twice below, and the second add must be refused for its file
            // name.
            b.Post(add, "AddClass");
            Assert.Contains("分类添加成功！", b.Html);
            Assert.Contains("子类" + sub, b.Text);
            // The new class is stored under the chosen parent, in this menu, with the posted order
            // 3.
            Assert.Equal(1L, site.Sql("select count(*) from PicClass where FileName=@p0 and ParentId=@p1 and MenuId=@p2 and OrderId=3", sub, int.Parse(ClassId(file)), int.Parse(id)));
            b.Post(add, "AddClass");
            Assert.Contains("文件名已存在", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from PicClass where FileName=@p0", sub));
        }

        [Fact]
        public void ClassIsRenamedInTheGrid()
        {
            string file = Unique("cr"), sub = Unique("sub"), renamed = Unique("ren");
            string id = NewMenu(file);
            site.Sql("insert into PicClass (MenuId,ParentId,ClassName,FileName,SiteLanguage) values (@p0,@p1,'旧分类',@p2,0)", int.Parse(id), int.Parse(ClassId(file)), sub);
            var b = site.Admin().Get("/manage/PicClass.aspx?MenuId=" + id);
            b.Post(button: RowOf(b, "PicClassList", sub) + "EditBt");
            // In edit mode the file name sits in an input, so the row is found by its value
            // attribute.
            string row = RowOf(b, "PicClassList", "value=\"" + sub + "\"");
            b.Post(new Dictionary<string, string> { { row + "ClassName", "新分类" }, { row + "FileName", renamed } }, row + "UpdateBt");
            Assert.Contains("分类编辑成功！", b.Html);
            Assert.Equal("新分类", site.Sql("select ClassName from PicClass where FileName=@p0", renamed));
        }

        [Fact]
        public void DeletingAClassRemovesItsSubclassesAndPictures()
        {
            string file = Unique("cd"), sub = Unique("sub"), subsub = Unique("ss");
            string id = NewMenu(file);
            site.Sql("insert into PicClass (MenuId,ParentId,ClassName,FileName,SiteLanguage) values (@p0,@p1,'子',@p2,0)", int.Parse(id), int.Parse(ClassId(file)), sub);
            // A grandchild class holding a picture, to show deletion reaches below the first
            // level.
            site.Sql("insert into PicClass (MenuId,ParentId,ClassName,FileName,SiteLanguage) values (@p0,@p1,'孙',@p2,0)", int.Parse(id), int.Parse(ClassId(sub)), subsub);
            NewPic(id, ClassId(subsub), "孙图");
            NewPic(id, ClassId(file), "根图");
            var b = site.Admin().Get("/manage/PicClass.aspx?MenuId=" + id);
            b.Post(button: RowOf(b, "PicClassList", sub) + "DelBt");
            Assert.Contains("分类删除成功！", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from PicClass where FileName in (@p0,@p1)", sub, subsub));
            // Only the root picture is left; the grandchild's picture went with its class.
            Assert.Equal("根图", site.Sql("select group_concat(Title) from Pic where MenuId=@p0", int.Parse(id)));
        }

        [Fact]
        public void ManagerLackingTheRightCannotEditOrDeleteAClass()
        {
            string file = Unique("cx"), sub = Unique("sub");
            string id = NewMenu(file);
            site.Sql("insert into PicClass (MenuId,ParentId,ClassName,FileName,SiteLanguage) values (@p0,@p1,'子',@p2,0)", int.Parse(id), int.Parse(ClassId(file)), sub);
            NewPic(id, ClassId(sub), "图" + sub);
            // The manager holds only an `_f` right on the subclass, and the test expects it to
            // allow neither rename nor delete.
            var b = ManagerWith(site, "2_" + ClassId(sub) + "_f,").Get("/manage/PicClass.aspx?MenuId=" + id);
            string row = RowOf(b, "PicClassList", sub);
            b.Post(button: row + "EditBt").Post(new Dictionary<string, string> { { row + "ClassName", "改" } }, row + "UpdateBt");
            Assert.Equal("子", site.Sql("select ClassName from PicClass where FileName=@p0", sub));
            // The page is reloaded before the delete, so the button comes from a fresh grid, not
            // from the edit state.
            b.Get("/manage/PicClass.aspx?MenuId=" + id).Post(button: row + "DelBt");
            Assert.Equal(1L, site.Sql("select count(*) from PicClass where FileName=@p0", sub));
            Assert.Equal(1L, site.Sql("select count(*) from Pic where Title=@p0", "图" + sub));
        }

        [Fact]
        public void PublicGridPagesThroughTheClassAndItsSubclasses()
        {
            string file = Unique("pg"), sub = Unique("sub");
            string id = NewMenu(file);
            site.Sql("insert into PicClass (MenuId,ParentId,ClassName,FileName,SiteLanguage) values (@p0,@p1,'子',@p2,0)", int.Parse(id), int.Parse(ClassId(file)), sub);
            // 2 rows x 4 columns a page (MenuConfig.xml); the oldest of nine goes to page 2.
            NewPic(id, ClassId(sub), "最旧" + sub, "2001-01-01 00:00:00");
            // The eight newer pictures are dated 2010-01-01 to 2010-01-08, so "新7" is the newest
            // and fills page 1 with the others.
            for (int i = 0; i < 8; i++) NewPic(id, ClassId(file), "新" + i + sub, "2010-01-0" + (i + 1) + " 00:00:00");
            var v = site.NewBrowser().Get("/pic.aspx?FileName=" + file + "&Language=0");
            Assert.Contains("新7" + sub, v.Text);
            Assert.DoesNotContain("最旧" + sub, v.Text);
            v.Get("/pic.aspx?FileName=" + file + "&Language=0&page=2");
            Assert.Contains("最旧" + sub, v.Text);
            Assert.DoesNotContain("新7" + sub, v.Text);
            // The subclass's own list shows its picture, so a class page includes its own pictures
            // as well as those of its subclasses.
            Assert.Contains("最旧" + sub, site.NewBrowser().Get("/pic.aspx?FileName=" + sub + "&Language=0").Text);
        }

        [Fact]
        public void MembersOnlyMenuAsksGuestsToSignIn()
        {
            string file = Unique("mo");
            // Encrypt 1 makes the menu members-only.
            string id = NewMenu(file, 1);
            NewPic(id, ClassId(file), "秘密" + file);
            string picId = site.Sql("select PicId from Pic where Title=@p0", "秘密" + file).ToString();
            var v = site.NewBrowser().Get("/pic.aspx?FileName=" + file + "&Language=0");
            Assert.DoesNotContain("秘密" + file, v.Text);
            // A guest sees the member sign-in box, not the picture, on both the list and the
            // detail page.
            Assert.Contains("MemberLogin1", v.Html);
            v.Get("/picDetail.aspx?FileName=" + file + "&Id=" + picId + "&Language=0");
            Assert.DoesNotContain("<p>长</p>", v.Html);
            Assert.Contains("MemberLogin1", v.Html);
        }
    }
}
