/*
 * These xUnit tests drive the admin pages for member groups and members through a scripted
 * browser, then check the effect directly in the site's database with `site.Sql`. Each test seeds
 * or reads rows by names made unique with `Unique`, so tests sharing the "site" collection fixture
 * do not collide. Grid buttons are reached by finding a row's control-name prefix with
 * `ManagerTests.Row` and appending the button suffix. The last test signs in a manager holding
 * only page rights, without item rights, and checks that no edit, delete or add reaches the
 * tables.
 */
using System;
using System.Collections.Generic;
using Xunit;
using static Site.Tests.TestData;

namespace Site.Tests
{
    [Collection("site")]
    public class MemberAdminTests
    {
        readonly SiteFixture site;
        /// <summary>
        /// xUnit injects the shared fixture for the "site" collection, so every test here runs
        /// against the same running site and database.
        /// </summary>
        public MemberAdminTests(SiteFixture site) { this.site = site; }


        [Fact]
        public void AdminDefinesAMemberGroupAndItsRights()
        {
            var b = site.Admin().Get("/manage/MemberRole.aspx");
            string className = Unique("Front");
            // Builds a content menu named after `className` for the group's rights tree; `ids[1]`
            // and `ids[2]` are used below when the stored right list is checked.
            long[] ids = ManagerTests.ContentMenu(site, className);
            string title = Unique("会员组");
            b.Post(new Dictionary<string, string> { { "AddRoleTitle", title } }, "AddClass");
            Assert.Contains("会员组添加成功", b.Html);
            // Posting the same title a second time must be refused, which shows the add checks for
            // an existing title before inserting.
            b.Post(new Dictionary<string, string> { { "AddRoleTitle", title } }, "AddClass");
            Assert.Contains("此组名称已存在", b.Html);
            // The RoleId is read from the table, not from the page, so the later checks follow
            // this exact row through the rename.
            long role = (long)site.Sql("select RoleId from memberRole where Title=@p0", title);

            b.Post(button: ManagerTests.Row(b, "MemberRoleList", ">" + title + "<") + "$EditBt");
            // The tree checkboxes are addressed by their generated names, found by the visible
            // node text; the trailing space in each text keeps the parent node apart from the "子类"
            // child.
            b.Post(new Dictionary<string, string> {
                { "RoleTitle", title + "2" },
                { ManagerTests.TreeBox(b, "MemberTreeView", className + " "), "on" },
                { ManagerTests.TreeBox(b, "MemberTreeView", className + "子类 "), "on" },
                { "checkbox2", "1_" + ids[2] + "_b" } }, "Save");
            Assert.Contains("会员组权限定义成功", b.Html);
            // The expected list starts with the posted checkbox value and ends with a comma; with
            // ids[1]=7 and ids[2]=9 it reads "1_9_b,1_7,".
            Assert.Equal(string.Format("1_{1}_b,1_{0},", ids[1], ids[2]), site.Sql("select RoleList from memberRole where RoleId=@p0", role));
            Assert.Equal(title + "2", site.Sql("select Title from memberRole where RoleId=@p0", role));

            // The built-in "游客" group cannot be deleted while it is set as the signed-out group or
            // the registration default, which this refusal message names.
            b.Post(button: ManagerTests.Row(b, "MemberRoleList", ">游客<") + "$DelBt");
            Assert.Contains("此组被设置为“未登录会员组”或“会员注册默认组”", b.Html);
            // A member inserted straight into the group blocks its deletion, and removing that
            // member below lets the same delete succeed.
            site.Sql("insert into member(MemberName,Password,SiteLanguage,RoleId) values(@p0,'',0,@p1)", Unique("inrole"), role);
            b.Post(button: ManagerTests.Row(b, "MemberRoleList", ">" + title + "2<") + "$DelBt");
            Assert.Contains("组删除出错：还有会员属于此组", b.Html);
            site.Sql("delete from member where RoleId=@p0", role);
            b.Post(button: ManagerTests.Row(b, "MemberRoleList", ">" + title + "2<") + "$DelBt");
            Assert.Contains("组删除成功", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from memberRole where RoleId=@p0", role));
        }

        [Fact]
        public void AdminSearchesEditsAndDeletesAMember()
        {
            var b = site.Admin();
            string key = Unique("k"), name = key + "member";
            site.Sql("insert into member(MemberName,Password,FullName,Sex,Email,SiteLanguage,RoleId,RegIp) values(@p0,'old',@p1,1,'a@b.c',0,2,'10.0.0.1')", name, "张三");
            site.Sql("insert into member(MemberName,Password,SiteLanguage,RoleId) values(@p0,'',0,2)", Unique("other"));
            b.Get("/manage/Member.aspx");
            b.Post(new Dictionary<string, string> { { "MemberNameKey", key } }, "Search");
            Assert.Contains(">" + name + "<", b.Html);
            Assert.DoesNotContain(">other", b.Html);

            b.Post(button: ManagerTests.Row(b, "MemberList", ">" + name + "<") + "$EditBt");
            Assert.Equal("张三", b.Value("FullName"));
            Assert.Equal("true", b.Value("Sex"));
            Assert.Equal("2", b.Value("RoleList"));
            b.Post(new Dictionary<string, string> { { "FullName", "李四" }, { "Sex", "false" }, { "RoleList", "1" }, { "Tel", "123" }, { "PassWord", "newpw" } }, "Save");
            Assert.Contains("会员资料更新成功", b.Html);
            Assert.Equal("李四|0|1|123", site.Sql("select FullName||'|'||Sex||'|'||RoleId||'|'||Tel from member where MemberName=@p0", name));
            Assert.Equal(Md5("newpw"), site.Sql("select Password from member where MemberName=@p0", name));

            b.Post(button: ManagerTests.Row(b, "MemberList", ">" + name + "<") + "$DelBt");
            Assert.Contains("会员删除成功", b.Html);
            Assert.Equal(0L, site.Sql("select count(*) from member where MemberName=@p0", name));
        }

        [Fact]
        public void ManagerLackingTheRightCannotEditOrDeleteAMemberNorChangeAGroup()
        {
            string name = Unique("keep"), title = Unique("组");
            site.Sql("insert into member(MemberName,Password,FullName,SiteLanguage,RoleId) values(@p0,'x','张三',0,2)", name);
            long role = (long)site.Sql("insert into memberRole(Title,SiteLanguage) values(@p0,0); select last_insert_rowid()", title);
            // The manager gets only the two page rights, so the pages open but the row actions
            // must change nothing.
            var b = ManagerWith(site, "C_Member.aspx,C_MemberRole.aspx,").Get("/manage/Member.aspx");
            string row = ManagerTests.Row(b, "MemberList", ">" + name + "<");
            // Edit then Save is chained on one browser, and the database shows the full name
            // unchanged.
            b.Post(button: row + "$EditBt").Post(new Dictionary<string, string> { { "FullName", "李四" } }, "Save");
            Assert.Equal("张三", site.Sql("select FullName from member where MemberName=@p0", name));
            b.Post(button: row + "$DelBt");
            Assert.Equal(1L, site.Sql("select count(*) from member where MemberName=@p0", name));

            b.Get("/manage/MemberRole.aspx");
            row = ManagerTests.Row(b, "MemberRoleList", ">" + title + "<");
            b.Post(button: row + "$EditBt").Post(new Dictionary<string, string> { { "RoleTitle", title + "2" } }, "Save");
            Assert.Equal(title, site.Sql("select Title from memberRole where RoleId=@p0", role));
            b.Post(button: row + "$DelBt");
            Assert.Equal(1L, site.Sql("select count(*) from memberRole where RoleId=@p0", role));
            // Adding a group is also refused, checked by the absence of any row with the new
            // title.
            b.Post(new Dictionary<string, string> { { "AddRoleTitle", title + "3" } }, "AddClass");
            Assert.Equal(0L, site.Sql("select count(*) from memberRole where Title=@p0", title + "3"));
        }
    }
}
