/*
 * Lists members of the current admin site language in a GridView, optionally filtered by a
 * keyword, and lets an administrator delete a member or load one into an edit panel and save
 * changes. Bind is the single refresh path: paging, search, delete and save all call it so that
 * the grid is reloaded from the database. The edit flow keeps state across postbacks in hidden
 * fields. EditId holds the key chosen in RowCommand, and TempPassword holds the stored password
 * hash, so Save writes it back unchanged unless a new password is typed. Role checks gate delete
 * and save on the server, while RowDataBound disables the matching buttons.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class manage_Member : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden on every request so a message from an earlier postback does not linger; the
        // delete and save handlers show it again.
        Msg.Visible = false;
        if (!IsPostBack)
        {
            // Runs only on first load; later postbacks depend on the event handlers calling Bind
            // themselves.
            Bind();
        }
    }
    //邦定会员资料
    protected void Bind()
    {
        PelsaVio.Data.DbFactory db = new PelsaVio.Data.DbFactory();
        //将Idb更换为任一数据库类，比如Access: Data.Access.AccessDb
        PelsaVio.Data.IDb SqlDb = db.DriverDb();
        SqlDb.Open();
        //读取当前管理平台设置的系统语言

        string SearchConditions;
        //判断是否有查询操作
        if (IsSearch.Value == "1")
        {
            //有查询条件
            SearchConditions = string.Format("SiteLanguage={0} ", PelsaVio.Web.ManageSiteInfo.SiteLanguage());
            // IsSearch is a hidden field, so once Search_Click sets it to 1, paging, deleting and
            // saving keep filtering by whatever the textbox holds now. Both branches start from
            // the same language condition.
            string memberNameKey = MemberNameKey.Text;
            if (memberNameKey != "" && memberNameKey != null)
            {
                // Doubling single quotes keeps the keyword inside the quoted LIKE literal, for
                // example O'Neil becomes O''Neil.
                memberNameKey = memberNameKey.Replace("'", "''");
                // The {1} placeholder is reused, so one keyword is tested against four columns;
                // "abc" gives MemberName LIKE '%abc%' OR FullName LIKE '%abc%' and so on. An empty
                // keyword leaves only the language condition.
                SearchConditions = string.Format("{0} AND (MemberName LIKE '%{1}%' OR FullName LIKE '%{1}%' OR Email LIKE '%{1}%' OR Tel LIKE '%{1}%')", SearchConditions, memberNameKey);
            }
        }
        else
        {
            //无查询条件
            SearchConditions = string.Format("SiteLanguage={0} ", PelsaVio.Web.ManageSiteInfo.SiteLanguage());
        }
        // The arguments are the column list, the table, the WHERE text and the ORDER BY, so the
        // newest registrations come first.
        DataTable dt = SqlDb.DataTable(
            "MemberId,MemberName,FullName,Email,Tel,RegTime,RegIp",
            "Member",
            SearchConditions,
            "RegTime DESC"
            );
        SqlDb.Close();

        //把数据邦定到GridView
        MemberList.DataSource = dt;
        MemberList.DataBind();
    }
    //会员资料GridView翻页事件
    protected void MemberList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The page index must be set before rebinding, or the grid renders the old page again.
        MemberList.PageIndex = e.NewPageIndex;
        Bind();
    }
    //会员资料GridView取消编辑事件
    protected void MemberList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
    }
    //会员资料GridView删除事件
    protected void MemberList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // This repeats on the server the check that disables the delete button; cancelling the
        // event stops the delete.
        if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Member.aspx_b"))
        {
            e.Cancel = true;
            return;
        }
        int RowIndex = e.RowIndex;
        // RowIndex is relative to the current page, and Values[0] is the first DataKeyNames field
        // of the clicked row.
        string id = MemberList.DataKeys[RowIndex].Values[0].ToString();
        //执行删除操作
        PelsaVio.Data.DbFactory db = new PelsaVio.Data.DbFactory();
        PelsaVio.Data.IDb SqlDb = db.DriverDb();
        SqlDb.Open();
        // The key is formatted into the condition without quotes, so it has to be numeric for the
        // condition to parse.
        SqlDb.Delete("member", string.Format("MemberId={0}", id));
        SqlDb.Close();

        //刷新会员列表
        Bind();
        //提示删除成功
        Msg.Text = "会员删除成功！";
        Msg.Visible = true;
        // The message and list panels must be updated explicitly for this partial postback to
        // re-render them.
        MsgUpdatePanel.Update();
        MemberListUpdatePanel.Update();
    }
    //会员资料GridView编辑事件
    protected void MemberList_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }
    //会员资料GridView更新事件
    protected void MemberList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
    }
    //点击查询按钮
    protected void Search_Click(object sender, EventArgs e)
    {
        //标记为查询
        IsSearch.Value = "1";
        Bind();
    }
    //会员资料GridView行数据邦定事件
    protected void MemberList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        //处理没有编辑和删除权限
        Button editBt = (Button)e.Row.FindControl("EditBt");
        // FindControl returns null in header, footer and pager rows, so only data rows pass the
        // check below.
        Button delBt = (Button)e.Row.FindControl("DelBt");
        //只要其中有一个权限为空时，表示当前浏览行不为数据行，可以省略编辑和删除权限控制
        if (delBt != null)
        {
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Member.aspx_a"))
            {
                // The edit button is assumed to exist whenever the delete button does.
                editBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Member.aspx_b"))
            {
                delBt.Enabled = false;
            }
        }

    }
    //会员编辑GridView行命令
    protected void MemberList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string commandName = e.CommandName;
        string commandArgument = e.CommandArgument.ToString();
        //根据不同命令名称执行不同命令操作
        switch (commandName)
        {
            case "editMember":
                // Clears the panel's CSS class before it is filled; the Update call below
                // re-renders it for any command, recognised or not.
                MemberEditPanel.CssClass = "";
                EditMember(commandArgument);
                break;
        }
        MemberSaveUpdatePanel.Update();
    }
    //编辑会员资料
    protected void EditMember(string id)
    {
        //给编辑ID赋值
        EditId.Value = id;
        //读取相关数据
        PelsaVio.Data.DbFactory db = new PelsaVio.Data.DbFactory();
        PelsaVio.Data.IDb SqlDb = db.DriverDb();
        SqlDb.Open();
        // Fetches the single member row by key; its RoleId is used to select the member's role
        // below.
        DataRow dr = SqlDb.TopRow(
            "*",
            "member",
            string.Format("memberId={0}", id),
            ""
            );
        // Roles are limited to the same site language as the member list.
        DataTable memberRoleDt = SqlDb.DataTable(
                "RoleId,[Title]",
                "memberRole",
                string.Format("SiteLanguage={0}", PelsaVio.Web.ManageSiteInfo.SiteLanguage()),
                ""
                );
        SqlDb.Close();

        //編輯面板赋值
        ShowMemberId.Text = (string)dr["MemberId"];
        MemberName.Text = (string)dr["MemberName"];
        // The stored hash is kept in a hidden field so that Save can write it back when the
        // password box is left empty.
        TempPassword.Value = (string)dr["Password"];
        FullName.Text = (string)dr["FullName"];
        //加载性别下拉菜单
        Sex.SelectedValue = dr["Sex"].ToString().ToLower();
        Email.Text = (string)dr["Email"];
        Tel.Text = (string)dr["Tel"];
        Fax.Text = (string)dr["Fax"];
        Address.Text = (string)dr["Address"];
        QQ.Text = (string)dr["QQ"];
        Msn.Text = (string)dr["Msn"];
        RegTime.Text = (string)dr["RegTime"];
        RegIp.Text = (string)dr["RegIp"];

        //赋值会员等级单选列表
        RoleList.DataValueField = "RoleId";
        RoleList.DataTextField = "Title";
        RoleList.DataSource = memberRoleDt;
        // Binding must come before SelectedValue is set, otherwise the list has no items to
        // select.
        RoleList.DataBind();
        //为会员等级记值
        RoleList.SelectedValue = (string)dr["RoleId"];
    }

    //保存会员资料
    protected void Save_Click(object sender, EventArgs e)
    {
        // IsValid reflects the page's validators, which run before this click handler.
        if (IsValid)
        {
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Member.aspx_a"))
            {
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
            string PasswordStr = PassWord.Text;
            if (PasswordStr != "" && PasswordStr != null)
            {

                // A typed password is replaced by its MD5 hash; a blank box leaves the hash loaded
                // by EditMember.
                TempPassword.Value = PelsaVio.Web.Function.MD5(PasswordStr);
            }
            //向数据库写入会员资料
            PelsaVio.Data.DbFactory db = new PelsaVio.Data.DbFactory();
            PelsaVio.Data.IDb SqlDb = db.DriverDb();
            SqlDb.Open();
            // Each row gives a column name, a value, an SQL type name and a size; the Bit and int
            // rows use size 0.
            string[,] memberValue = new string[11, 4] {
                    { "MemberName", MemberName.Text.ToString(), "NVarChar", "32" },
                    { "PassWord", TempPassword.Value, "NVarChar","32" },
                    { "FullName", FullName.Text.ToString(), "NVarChar", "32" },
                    { "Sex", Sex.SelectedValue.ToString(), "Bit", "0" },
                    { "Email", Email.Text.ToString(), "NVarChar", "32" },
                    { "Tel", Tel.Text.ToString(), "NVarChar", "32" },
                    { "Fax", Fax.Text.ToString(), "NVarChar", "32" },
                    { "Address", Address.Text.ToString() , "NVarChar", "32"},
                    { "QQ", QQ.Text.ToString() , "NVarChar", "32"},
                    { "Msn", Msn.Text.ToString() , "NVarChar", "32"},
                    { "RoleId", RoleList.SelectedValue , "int", "0"}
            };
            int editId;
            // TryParse leaves editId at 0 when EditId is empty or not numeric, so the update then
            // targets MemberId = 0.
            int.TryParse(EditId.Value, out editId);
            //执行修改会员资料操作
            SqlDb.Update(
                    "Member",
                    memberValue,
                    string.Format("MemberId ={0}", editId)
                );

            SqlDb.Close();
            //提示保存成功
            Msg.Text = "会员资料更新成功！";
            Msg.Visible = true;
            // The list is rebound after the connection closes and keeps the current filter and
            // page.
            Bind();
            MsgUpdatePanel.Update();
            MemberListUpdatePanel.Update();
        }
    }

}
