/*
 * Tests manager accounts and manager groups through Manager.aspx and ManagerRole.aspx. Static
 * helpers pull generated control names out of page HTML: grid row prefixes, checkbox list items
 * and TreeView node boxes. ContentMenu seeds an article menu with two classes for rights tests.
 * Group and Manager insert a role and a manager directly, then sign that manager in, giving a
 * session bound to the role's RoleList. The tests cover adding, editing and deleting, how RoleList
 * keys enable or disable buttons, how the group editor encodes chosen rights, and that managers
 * lacking a right change nothing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    [Collection("site")]
    public class ManagerTests
    {
        readonly SiteFixture site;
        public ManagerTests(SiteFixture site) { this.site = site; }



        /// <summary>"{grid}$ctlNN" of the grid row whose HTML holds text.</summary>
        public static string Row(Browser b, string grid, string text)
        {
            // Splitting on "<tr" yields pieces that each begin inside one row. The first piece
            // that holds the text and also a grid$ctlNN name gives the prefix, for example
            // ManagerList$ctl03. Pieces without such a name are skipped, so a header row that
            // happens to hold the text does not end the search.
            foreach (string tr in b.Html.Split(new[] { "<tr" }, StringSplitOptions.None))
                if (tr.Contains(text))
                {
                    Match m = Regex.Match(tr, Regex.Escape(grid) + "\\$ctl\\d+");
                    if (m.Success) return m.Value;
                }
            // No row both contains the text and carries a name from this grid.
            throw new Exception("no row with " + text + " in " + grid);
        }

        /// <summary>The name of the checkbox list item with this value.</summary>
        public static string Box(Browser b, string list, string value)
        {
            // Finds a name ending in list$N that is followed, inside the same tag, by
            // value="value". Returns "" when nothing matches.
            return Regex.Match(b.Html, "name=\"([^\"]*" + Regex.Escape(list) + "\\$\\d+)\"[^>]*value=\"" + value + "\"").Groups[1].Value;
        }

        /// <summary>The name of a TreeView's own checkbox for the node whose text starts with text.</summary>
        public static string TreeBox(Browser b, string tree, string text)
        {
            // Matches a checkbox whose name ends in tree_cs_ plus digits and underscores, directly
            // followed by the node's a or span whose text starts with text. Callers end text with
            // < or a space so that a name which is a prefix of another picks the right node, as
            // with className versus className子类.
            Match m = Regex.Match(b.Html, "name=\"([^\"]*" + tree + "_cs_[0-9_]+)\" type=\"checkbox\"[^>]*/><(a|span)[^>]*>" + Regex.Escape(text));
            if (!m.Success) throw new Exception("no node " + text + " in " + tree);
            return m.Groups[1].Value;
        }

        /// <summary>An article menu with a top class and a class under it; returns {MenuId, top id, child id}.</summary>
        public static long[] ContentMenu(SiteFixture site, string className)
        {
            // Attributer 1 marks an article menu. FileName is the class name in lower case.
            site.Sql("insert into menu(MenuName,FileName,Attributer,SiteLanguage,Encrypt,Show,Location,Target,OrderId) values(@p0,@p1,1,0,0,1,1,'_self',1)",
                className, className.ToLower());
            // max() reads back the row just inserted, which holds while nothing else inserts in
            // between.
            long menu = (long)site.Sql("select max(MenuId) from menu");
            // The top class has ParentId 0 and a FileName with the suffix a.
            site.Sql("insert into ArticleClass(MenuId,ParentId,ClassName,FileName,OrderId) values(@p0,0,@p1,@p2,1)", menu, className, className.ToLower() + "a");
            long top = (long)site.Sql("select max(ArticleClassId) from ArticleClass");
            // The child sits under the top class, with the 子类 suffix on its name and b on its
            // FileName.
            site.Sql("insert into ArticleClass(MenuId,ParentId,ClassName,FileName,OrderId) values(@p0,@p1,@p2,@p3,1)", menu, top, className + "子类", className.ToLower() + "b");
            return new[] { menu, top, (long)site.Sql("select max(ArticleClassId) from ArticleClass") };
        }

        static bool Disabled(Browser b, string name)
        {
            // True when some input whose name ends in name carries disabled later in the same tag;
            // [^>]* keeps the match inside one tag. Callers pass suffixes such as "$DelBt", so a
            // button in any row counts.
            return Regex.IsMatch(b.Html, "<input[^>]*name=\"[^\"]*" + Regex.Escape(name) + "\"[^>]*disabled");
        }

        long Group(string roleList)
        {
            // A non-admin group in language 0 with the given RoleList.
            site.Sql("insert into managerRole(Title,SiteLanguage,RoleList,IsAdmin) values(@p0,0,@p1,0)", Unique("组"), roleList);
            return (long)site.Sql("select max(RoleId) from managerRole");
        }

        Browser Manager(long roleId)
        {
            string name = Unique("m");
            // RoleId holds the group id between commas, for example ,7,, which is the form the
            // admin page writes. The password column is a fixed value, and the manager signs in
            // with admin888 and lands on LoginUrl.
            site.Sql("insert into manager(ManagerName,Password,PenName,RoleId,LoginUrl) values(@p0,'7FEF6171469E80D32C0559F88B377245',@p0,@p1,'Default.aspx')", name, "," + roleId + ",");
            return site.NewBrowser().SignIn(name, "admin888");
        }

        [Fact]
        public void AdminAddsEditsAndDeletesAManager()
        {
            var b = site.Admin();
            // This group's only key is unrelated to Manager.aspx. Here it serves just as a role to
            // assign.
            long role = Group("C_Website.aspx,");
            string name = Unique("mgr"), pen = Unique("笔名");
            b.Get("/manage/Manager.aspx");
            // The group's box in ManagerRoleCheckBoxList is found by its value through Box.
            b.Post(new Dictionary<string, string> { { "ManagerName", name }, { "Password", "pw-one" }, { "PenName", pen },
                { Box(b, "ManagerRoleCheckBoxList", role.ToString()), role.ToString() }, { "LoginUrl", "Desktop.aspx" } }, "Save");
            Assert.Contains("管理员添加成功", b.Html);
            // The stored RoleId wraps the chosen id in commas.
            Assert.Equal("," + role + ",", site.Sql("select RoleId from manager where ManagerName=@p0", name));
            Assert.Equal(Md5("pw-one"), site.Sql("select Password from manager where ManagerName=@p0", name));
            // Signing in with the new password lands on the LoginUrl chosen here.
            Assert.EndsWith("/manage/Desktop.aspx", site.NewBrowser().SignIn(name, "pw-one").Url.AbsolutePath);

            // Saving the same name again is refused, and no second row appears.
            b.Post(new Dictionary<string, string> { { "ManagerName", name }, { "Password", "x" } }, "Save");
            Assert.Contains("此用户名已存在", b.Html);
            Assert.Equal(1L, site.Sql("select count(*) from manager where ManagerName=@p0", name));

            // Wrapping the name in > and < matches the cell text exactly, not a longer name that
            // contains it.
            string row = Row(b, "ManagerList", ">" + name + "<");
            b.Post(button: row + "$EditBt");
            // The old role's box is given null and box 1 is set, so RoleId becomes ,1,. ctl00
            // carries the new pen name and ctl01 the login page, as the two sign-in checks below
            // bear out.
            b.Post(new Dictionary<string, string> { { b.NameOf(row + "$ChangPassword"), "pw-two" }, { b.NameOf(row + "$ctl00"), pen + "2" },
                { b.NameOf(row + "$ctl01"), "Default.aspx" }, { Box(b, row + "$ManagerRoleIdList", role.ToString()), null },
                { Box(b, row + "$ManagerRoleIdList", "1"), "1" } }, button: row + "$UpdateBt");
            Assert.Contains("管理员 " + name + " 的信息修改成功", b.Html);
            Assert.Equal(pen + "2|,1,", site.Sql("select PenName||'|'||RoleId from manager where ManagerName=@p0", name));
            // The old password no longer works and leaves the browser on Login.aspx.
            Assert.EndsWith("/manage/Login.aspx", site.NewBrowser().SignIn(name, "pw-one").Url.AbsolutePath);
            Assert.EndsWith("/manage/Default.aspx", site.NewBrowser().SignIn(name, "pw-two").Url.AbsolutePath);

            b.Post(button: Row(b, "ManagerList", ">" + name + "<") + "$DelBt");
            Assert.Contains("管理员删除成功", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from manager where ManagerName=@p0", name));
        }

        [Fact]
        public void AGroupsKeysDecideWhatItsManagersMayDo()
        {
            site.Admin();
            // The C_ key opens the page. With D_Manager.aspx_b, Save and DelBt are disabled while
            // EditBt stays enabled.
            var without = ManagerWith(site, "C_Manager.aspx,D_Manager.aspx_b,").Get("/manage/Manager.aspx");
            Assert.True(Disabled(without, "$Save"));
            Assert.True(Disabled(without, "$DelBt"));
            Assert.False(Disabled(without, "$EditBt"));

            // With _a and _c instead, Save and DelBt are enabled and EditBt is disabled.
            var with = ManagerWith(site, "C_Manager.aspx,D_Manager.aspx_a,D_Manager.aspx_c,").Get("/manage/Manager.aspx");
            Assert.False(Disabled(with, "$Save"));
            Assert.False(Disabled(with, "$DelBt"));
            Assert.True(Disabled(with, "$EditBt"));
            string name = Unique("added");
            // The enabled Save really writes a row.
            with.Post(new Dictionary<string, string> { { "ManagerName", name }, { "Password", "pw" } }, "Save");
            Assert.Equal(1L, site.Sql("select count(*) from manager where ManagerName=@p0", name));
        }

        [Fact]
        public void AdminDefinesAGroupAndItsRights()
        {
            var b = site.Admin().Get("/manage/ManagerRole.aspx");
            string className = Unique("Class");
            long[] ids = ContentMenu(site, className);
            string title = Unique("编辑组");
            // The second identical add is refused as a duplicate title.
            b.Post(new Dictionary<string, string> { { "AddRoleTitle", title } }, "AddClass");
            Assert.Contains("组添加成功", b.Html);
            b.Post(new Dictionary<string, string> { { "AddRoleTitle", title } }, "AddClass");
            Assert.Contains("此组名称已存在", b.Html);
            long role = (long)site.Sql("select RoleId from managerRole where Title=@p0", title);

            b.Post(button: Row(b, "ManagerRoleList", ">" + title + "<") + "$EditBt");
            // Pressing EditBt shows the edit panel.
            Assert.DoesNotMatch("ManagerRoleEditPanel\"[^>]*hide", b.Html);
            // Ticks two nodes in HouTaiTreeView and both new classes in ManagerTreeView, and posts
            // checkbox1 with 1_<top>_a.
            b.Post(new Dictionary<string, string> {
                { "RoleTitle", title + "2" },
                { TreeBox(b, "HouTaiTreeView", "管理组<"), "on" },
                { TreeBox(b, "HouTaiTreeView", "添加管理组<"), "on" },
                { TreeBox(b, "ManagerTreeView", className + " "), "on" },
                { TreeBox(b, "ManagerTreeView", className + "子类 "), "on" },
                { "checkbox1", "1_" + ids[1] + "_a" } }, "Save");
            Assert.Contains("管理员组权限定义成功", b.Html);
            // The saved RoleList, traced with a top class of 12 and a child of 13:
            // 1_12_a,1_13,C_ManagerRole.aspx,D_ManagerRole.aspx_a,. The top class ticked in the
            // tree appears only once, carrying its _a key, and every entry ends with a comma.
            Assert.Equal(string.Format("1_{0}_a,1_{1},C_ManagerRole.aspx,D_ManagerRole.aspx_a,", ids[1], ids[2]),
                site.Sql("select RoleList from managerRole where RoleId=@p0", role));
            Assert.Equal(title + "2", site.Sql("select Title from managerRole where RoleId=@p0", role));
            // The class right is rendered back as a checked box.
            Assert.Matches("value=\"1_" + ids[1] + "_a\" checked", b.Html);

            var member = Manager(role).Get("/manage/ManagerRole.aspx");
            Assert.False(Disabled(member, "$AddClass"));
            // A manager in this group may add groups but has EditBt and DelBt disabled.
            Assert.True(Disabled(member, "$EditBt"));
            Assert.True(Disabled(member, "$DelBt"));
            b.Post(new Dictionary<string, string> { { "ctl00$ContentPlaceHolder1$IsAdmin", "on" } }, "Save");
            // Setting IsAdmin leaves RoleList as it was.
            Assert.Equal(string.Format("1_{0}_a,1_{1},C_ManagerRole.aspx,D_ManagerRole.aspx_a,|1", ids[1], ids[2]),
                site.Sql("select RoleList||'|'||IsAdmin from managerRole where RoleId=@p0", role));

            b.Post(button: Row(b, "ManagerRoleList", ">" + title + "2<") + "$DelBt");
            // Deletion is refused while a manager, the one Manager(role) created, belongs to the
            // group.
            Assert.Contains("组删除出错：还有管理员属于此组", b.Html);
            // Removes that manager by the comma-wrapped RoleId so that the delete can proceed.
            site.Sql("delete from manager where RoleId=@p0", "," + role + ",");
            b.Post(button: Row(b, "ManagerRoleList", ">" + title + "2<") + "$DelBt");
            Assert.Contains("组删除成功", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from managerRole where RoleId=@p0", role));
        }
    

        [Fact]
        public void AManagerLackingTheRightCannotAddEditOrDeleteAManager()
        {
            site.Admin();
            string name = Unique("keep"), added = Unique("add");
            // A manager with RoleId ,1, and password column x, whose rows the restricted manager
            // then tries to change.
            site.Sql("insert into manager(ManagerName,Password,PenName,RoleId,LoginUrl) values(@p0,'x',@p0,',1,','Default.aspx')", name);
            // Only the C_ key, so the page opens without the other Manager.aspx keys.
            var b = ManagerWith(site, "C_Manager.aspx,").Get("/manage/Manager.aspx");
            string row = Row(b, "ManagerList", ">" + name + "<");
            b.Post(button: row + "$DelBt");
            Assert.Equal(1L, site.Sql("select count(*) from manager where ManagerName=@p0", name));
            b.Post(button: row + "$EditBt").Post(new Dictionary<string, string> { { b.NameOf(row + "$ChangPassword"), "pw" } }, button: row + "$UpdateBt");
            // The password column still holds x after the attempted update.
            Assert.Equal("x", site.Sql("select Password from manager where ManagerName=@p0", name));
            b.Post(new Dictionary<string, string> { { "ManagerName", added }, { "Password", "pw" } }, "Save");
            Assert.Equal(0L, site.Sql("select count(*) from manager where ManagerName=@p0", added));
        }

        [Fact]
        public void AManagerLackingTheRightCannotAddEditOrDeleteAGroup()
        {
            string title = Unique("组");
            // Inserts the group and returns its RoleId in one statement through last_insert_rowid.
            long role = (long)site.Sql("insert into managerRole(Title,SiteLanguage,RoleList,IsAdmin) values(@p0,0,'',0); select last_insert_rowid()", title);
            var b = ManagerWith(site, "C_ManagerRole.aspx,").Get("/manage/ManagerRole.aspx");
            string row = Row(b, "ManagerRoleList", ">" + title + "<");
            b.Post(button: row + "$DelBt");
            b.Post(button: row + "$EditBt").Post(new Dictionary<string, string> { { "ctl00$ContentPlaceHolder1$IsAdmin", "on" } }, "Save");
            // IsAdmin is still 0 after the attempted delete and edit.
            Assert.Equal("0", site.Sql("select IsAdmin from managerRole where RoleId=@p0", role).ToString());
            b.Post(new Dictionary<string, string> { { "AddRoleTitle", title + "2" } }, "AddClass");
            // The attempted add stored no group.
            Assert.Equal(0L, site.Sql("select count(*) from managerRole where Title=@p0", title + "2"));
        }
}
}
