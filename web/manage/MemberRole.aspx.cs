/*
 * Manages member groups: lists them in a grid, adds new ones, deletes empty ones, and edits a
 * group's title and the list of items its members may access. The key D_MemberRole.aspx_a gates
 * adding, _b gates editing and saving, and _c gates deleting; each is checked on the server before
 * the memberRole table is touched, and the grid is rebound afterwards. Choosing edit in a row
 * stores the role id in the hidden EditId field and EditBind builds a checkbox tree of every
 * menu's classes. Save_Click then joins posted checkboxes and checked tree nodes into a
 * comma-ended RoleList and removes the cached guest role list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_MemberRole : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The button is only disabled here; AddClass_Click checks the same key again before
        // inserting.
        if (!ManagerLogin.ValidateRole("D_MemberRole.aspx_a"))
        {
            AddClass.Enabled = false;
        }
        Msg.CssClass = "msg";
        Msg.Visible = false;

        if (!IsPostBack)
        {
            Bind();
        }
    }

    protected void Bind()
    {
        #region 获取会员组列表

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();
        db.Open();

        // Empty filter, oldest groups first; the grid is always rebuilt from this query rather
        // than from view state.
        DataTable MemberRoleData = db.DataTable("RoleId,Title,AddTime,UpTime", "memberRole", "", "AddTime ASC");

        db.Close();

        MemberRoleList.DataSource = MemberRoleData;
        MemberRoleList.DataBind();

        #endregion
    }
    protected void MemberRoleList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // GridView paging needs the index set and a rebind, otherwise the old page stays on
        // screen.
        MemberRoleList.PageIndex = e.NewPageIndex;
        this.Bind();
    }
    protected void MemberRoleList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        // An EditIndex of -1 leaves edit mode.
        MemberRoleList.EditIndex = -1;
        this.Bind();
    }
    protected void MemberRoleList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        if (!ManagerLogin.ValidateRole("D_MemberRole.aspx_c"))
        {
            // Cancel stops the GridView from going on with the delete when the manager lacks the
            // delete right.
            e.Cancel = true;
            return;
        }
        int RowIndex = e.RowIndex;
        string RoleId = MemberRoleList.DataKeys[RowIndex].Values[0].ToString();

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();
        db.Open();
        // The first data key is the role id; parsing to long throws FormatException if the key is
        // not numeric.
        long RoleIdValue = long.Parse(RoleId);
        int MemberNum = db.Scalar("count(roleId)", "memberList", string.Format("roleId={0}", RoleIdValue));
        // A group that still has rows in memberList cannot be deleted; the connection is closed on
        // this early return as well.
        if (MemberNum > 0)
        {
            db.Close();
            Msg.CssClass = "errorMsg";
            Msg.Text = "组删除出错：还有会员属于此组";
            Msg.Visible = true;
            MsgUpdatePanel.Update();
            return;
        }
      
        // Compared as strings with the configured guest group and default registration group ids,
        // so these two groups stay even when empty.
        if (RoleId == Website.GetMemberAgreementHtmlValue("GuestRoleId") || RoleId == Website.GetMemberAgreementHtmlValue("RegMemberRoleId"))
        {
            db.Close();
            Msg.CssClass = "errorMsg";
            Msg.Text = "组删除出错：此组被设置为“未登录会员组”或“会员注册默认组”";
            Msg.Visible = true;
            MsgUpdatePanel.Update();
            return;
        }

        db.Delete("memberRole", string.Format("RoleId={0}", RoleIdValue));

        db.Close();

        this.Bind();

        Msg.Text = "组删除成功！";
        Msg.Visible = true;
        // The edit panel is hidden because it may still be showing the group just deleted.
        MemberRoleEditPanel.CssClass = "hide";
        MsgUpdatePanel.Update();
        MemberRoleEditUpdatePanel.Update();
    }
    protected void MemberRoleList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        MemberRoleList.EditIndex = e.NewEditIndex;

        this.Bind();
    }
    protected void MemberRoleList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // Leaves edit mode without writing anything; group changes are stored only by Save_Click.
        MemberRoleList.EditIndex = -1;

        this.Bind();
    }
    protected void MemberRoleList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        Button EditBt = (Button)e.Row.FindControl("EditBt");
        Button DelBt = (Button)e.Row.FindControl("DelBt");
        // Header and footer rows have no buttons and FindControl returns null there, so the DelBt
        // check skips them; EditBt is expected in every row that has DelBt.
        if (DelBt != null)
        {
            if (!ManagerLogin.ValidateRole("D_MemberRole.aspx_b"))
            {
                EditBt.Enabled = false;
            }
            if (!ManagerLogin.ValidateRole("D_MemberRole.aspx_c"))
            {
                DelBt.Enabled = false;
            }
        }
    }
    protected void AddClass_Click(object sender, EventArgs e)
    {
        if (this.IsValid == false) // 只有在有效的情况下才执行后面的
        {
            return;
        }
        if (!ManagerLogin.ValidateRole("D_MemberRole.aspx_a"))
        {
            Msg.CssClass = "errorMsg";
            Msg.Text = "您无此权限";
            Msg.Visible = true;
            MsgUpdatePanel.Update();
            return;
        }

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();
        db.Open();
        // A new group gets only its title and the current site language; its RoleList is filled
        // later through the edit panel.
        string[,] PostData ={
                               { "Title",AddRoleTitle.Text,"NVarChar","32"},{"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}
                           };
        db.Insert("memberRole", PostData);

        db.Close();

        Msg.Text = "会员组添加成功！";
        Msg.Visible = true;
        AddRoleTitle.Text = "";

        this.Bind();
        MsgUpdatePanel.Update();
        MemberRoleListUpdatePanel.Update();
    }
    protected void CustomValidator1_ServerValidate1(object source, ServerValidateEventArgs args)
    {
        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();
        db.Open();
        // Counts groups with the same title; single quotes are doubled so the value stays inside
        // the SQL literal, e.g. it's becomes it''s. Any match makes the validator fail, which
        // stops AddClass_Click through IsValid.
        int SameTitleNum = db.Scalar("count([Title])", "memberRole", string.Format("Title='{0}' ", args.Value.ToString().Replace("'", "''")));
        db.Close();

        if (SameTitleNum > 0)
        {
            args.IsValid = false;
            return;
        }
        args.IsValid = true;
    }
    protected void EditBind()
    {
        // EditId is the hidden field set by MemberRoleList_RowCommand; an empty or non-numeric
        // value throws here.
        long EditRoleId = long.Parse(EditId.Value);
        #region 获取会员组信息

        MemberTreeView.Nodes.Clear();

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();

        db.Open();

        // The group's row is read first so its RoleList string can be passed to every menu's tree
        // below.
        DataRow Data = db.TopRow("*", "memberRole", string.Format("roleId={0}", EditRoleId), "");
        try
        {
            // Menus of the current site language with Attributer below 901, in display order; each
            // menu's Attributer chooses which class table feeds its tree.
            DataTable MenuDataTable = db.DataTable("MenuId,MenuName,Attributer", "menu", string.Format("Attributer<901 AND SiteLanguage={0} ", ManageSiteInfo.SiteLanguage()), "Location ASC, OrderId ASC,MenuId ASC");
            for (int i = 0; i < MenuDataTable.Rows.Count; i++)
            {
                DataRow row = MenuDataTable.Rows[i];
                string Attributer = row["Attributer"].ToString();
                string MenuId = row["MenuId"].ToString();
                DataTable Table;
                // Every case renames columns to the common set ClassName, id, ParentId and
                // FileName that PopulateTreeNode is given; message configs have no hierarchy, so
                // ParentId is selected as the constant 0. Any other Attributer yields no tree.
                switch (Attributer)
                {
                    case "0": Table = db.DataTable("Title,FileName,ParentId,SinglePageId", "SinglePage", string.Format("MenuId={0}", MenuId), "OrderId ASC");
                        Table.Columns["Title"].ColumnName = "ClassName";
                        Table.Columns["SinglePageId"].ColumnName = "id";
                        break;
                    case "1": Table = db.DataTable("ClassName,FileName,ParentId,ArticleClassId", "articleClass", string.Format("MenuId={0}", MenuId), "OrderId ASC");
                        Table.Columns["ArticleClassId"].ColumnName = "id";
                        break;
                    case "2": Table = db.DataTable("ClassName,FileName,ParentId,PicClassId", "picClass", string.Format("MenuId={0}", MenuId), "OrderId ASC");
                        Table.Columns["PicClassId"].ColumnName = "id";
                        break;
                    case "3": Table = db.DataTable("ClassName,FileName,ParentId,ProductClassId", "productClass", string.Format("MenuId={0}", MenuId), "OrderId ASC");
                        Table.Columns["ProductClassId"].ColumnName = "id";
                        break;
                    case "4": Table = db.DataTable("MenuName,FileName,MessageConfigId,0 as ParentId", "MessageConfig", string.Format("MenuId={0}", MenuId), "");
                        Table.Columns["MenuName"].ColumnName = "ClassName";
                        Table.Columns["MessageConfigId"].ColumnName = "id";
                        break;
                    default: Table = null;
                        break;
                }
                if (Table != null && Table.Rows.Count > 0)
                {
                    TreeNode Node = new TreeNode();
                    // A temporary root gathers the tree built from ParentId 0, and its first child
                    // is the node added to MemberTreeView.
                    PelsaVio.Web.Function.PopulateTreeNode(Table, Node, "ClassName", "id", "ParentId", 0, "FileName", Attributer, (string)Data["RoleList"]);
                    MemberTreeView.Nodes.Add(Node.ChildNodes[0]);
                }
            }
        }
        finally
        {
            // Closing in finally releases the connection even if a query or a column rename
            // throws.
            db.Close();
        }

        RoleId.Text = Data["roleId"].ToString();
        RoleTitle.Text = Data["Title"].ToString();
        AddTime.Text = Data["AddTime"].ToString();

        // Every click inside the tree calls the page script OnTreeNodeChecked.
        MemberTreeView.Attributes.Add("onclick", "OnTreeNodeChecked()");

        #endregion
    }
    protected void MemberRoleList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string CommandName = e.CommandName;
        string EditRoleId = e.CommandArgument.ToString();

        switch (CommandName)
        {
            // Clearing the class shows the edit panel, which a delete hides with the "hide" class.
            case "editMemberRole": MemberRoleEditPanel.CssClass = "";
                EditId.Value = EditRoleId;
                EditBind();
                break;
        }
        MemberRoleEditUpdatePanel.Update();
    }
    protected void Save_Click(object sender, EventArgs e)
    {
        if (this.IsValid == false)
        {
            return;
        }
        if (!ManagerLogin.ValidateRole("D_MemberRole.aspx_b"))
        {
            Msg.CssClass = "errorMsg";
            Msg.Text = "您无此权限";
            Msg.Visible = true;
            MsgUpdatePanel.Update();
            return;
        }
        System.Text.StringBuilder RoleListText = new System.Text.StringBuilder();
        // The three fixed checkboxes are plain form fields read from Request.Form; each posted
        // value is added with a trailing comma.
        if (Request.Form["checkbox1"] != null)
        {
            RoleListText.AppendFormat("{0},", Request.Form["checkbox1"].ToString());
        }
        if (Request.Form["checkbox2"] != null)
        {
            RoleListText.AppendFormat("{0},", Request.Form["checkbox2"].ToString());
        }
        if (Request.Form["checkbox3"] != null)
        {
            RoleListText.AppendFormat("{0},", Request.Form["checkbox3"].ToString());
        }
        if (MemberTreeView.CheckedNodes.Count > 0)
        {
            string value;
            foreach (TreeNode Node in MemberTreeView.CheckedNodes)
            {
                value = Node.Value;
                // A node is skipped when its value followed by "_" is already in the list: with
                // "12_3," already present, node "12" is skipped, while node "5" is added, giving
                // "12_3,5,".
                if (!RoleListText.ToString().Contains(value + "_"))
                {
                    RoleListText.AppendFormat("{0},", value);
                }
            }
        }

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();

        db.Open();

        string[,] PostData ={
                               { "Title",RoleTitle.Text.ToString(),"NVarChar","32"},
                               { "RoleList",RoleListText.ToString(),"NText","0"}
                           };

        // RoleId is the label EditBind filled; the title and the whole RoleList are overwritten
        // together.
        db.Update("memberRole", PostData, string.Format("roleId ={0}", long.Parse(RoleId.Text)));

        db.Close();
        MemberTreeView.Nodes.Clear();
        this.Bind();
        Msg.Text = "会员组权限定义成功！";
        Msg.Visible = true;

        //清除未登录会员权限缓存
        if (Cache["GuestRoleList"] != null)
        {
            Cache.Remove("GuestRoleList");
        }

        #region 重新绑定数据,不清除页面控件的数据，以便在用户刷新载入时保留用户刚提交的数据

        // EditBind reads the group again from the database, so the tree shows the stored
        // permissions.
        this.Bind();
        this.EditBind();

        #endregion

        MsgUpdatePanel.Update();
        MemberRoleListUpdatePanel.Update();
    }
    protected void MemberRoleEditUpdatePanel_Init(object sender, EventArgs e)
    {
        string script = "clearCheckboxTitle();";
        // Registered with the ScriptManager under a fixed key, so clearCheckboxTitle is added once
        // per request; the final true makes the ScriptManager wrap it in script tags.
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "clearCheckboxTitle", script, true);
    }
}
