/*
 * Administers manager accounts. It lists every account, edits a row inline, deletes rows, and adds
 * new accounts with a password hashed by Function.MD5 and a set of roles. Roles are stored in the
 * RoleId column as one comma-wrapped string such as ",3,7,". That string is built from a checkbox
 * list on save and matched back against the checkbox items when rows are bound. Bind loads the
 * role table into _roleTable before binding the grid, because RowDataBound fills each row's role
 * list from it. Add, edit and delete each require their own fixed role name, checked again in the
 * handlers that write.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_Manager : System.Web.UI.Page
{
    /// <summary>
    /// 角色数据集
    /// </summary>
    protected DataTable _roleTable;
    protected void Page_Load(object sender, EventArgs e)
    {
        //权限检测
        if (!ManagerLogin.ValidateRole("D_Manager.aspx_a"))
        {
            // This check runs on every request, not only the first, so Save stays disabled across
            // postbacks.
            this.Save.Enabled = false;
        }
        this.MaintainScrollPositionOnPostBack = true;
        
        this.Msg.Visible = false;
        if (!this.IsPostBack)
        {
            Bind();
        }
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    protected void Bind()
    {
        DbFactory dbfactory = new DbFactory();
        IDb idb = dbfactory.DriverDb();
        idb.Open();
        // All accounts are listed regardless of site language, newest first. Only the role list is
        // filtered by language.
        System.Data.DataTable resultTable = idb.DataTable("ManagerId,ManagerName,Password,PenName,AddTime,UpTime,RoleId,LoginUrl", "manager", "", "AddTime DESC");
        // This must be loaded before ManagerList.DataBind because RowDataBound reads it. It is
        // filled only here, so it is null on postbacks that do not rebind.
        _roleTable = idb.DataTable("RoleId,[Title]", "managerRole", string.Format("SiteLanguage={0}",ManageSiteInfo.SiteLanguage()), "");
        idb.Close();
        this.ManagerList.DataSource = resultTable;
        this.ManagerList.DataBind();
        //角色ID
        this.ManagerRoleCheckBoxList.DataSource = _roleTable;
        this.ManagerRoleCheckBoxList.DataValueField = "RoleId";
        this.ManagerRoleCheckBoxList.DataTextField = "Title";
        this.ManagerRoleCheckBoxList.DataBind();
    }

    protected void ManagerList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        this.ManagerList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void ManagerList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // Setting EditIndex and rebinding switches that row to its edit template.
        this.ManagerList.EditIndex = e.NewEditIndex;
        Bind();
    }

    protected void ManagerList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        ManagerList.EditIndex = -1;
        Bind();
    }

    protected void ManagerList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // Editing needs the "_b" role. Without it the update is cancelled without a message.
        if (!ManagerLogin.ValidateRole("D_Manager.aspx_b"))
        {
            e.Cancel = true;
            return;
        }
        if (IsValid)
        {
            int index = e.RowIndex;
            string manageId = this.ManagerList.DataKeys[index].Values[0].ToString();
            // The name comes from cell 1's text, while the pen name and login URL come from the
            // textboxes in cells 3 and 5. These indices must follow the grid's column layout.
            string manageName = this.ManagerList.Rows[index].Cells[1].Text.ToString();
            string password = ((TextBox)this.ManagerList.Rows[index].FindControl("ChangPassword")).Text.ToString();
            string passwordMd5 = Function.MD5(password);
            string penName = ((TextBox)this.ManagerList.Rows[index].Cells[3].Controls[0]).Text.ToString();
            string loginUrl = ((TextBox)this.ManagerList.Rows[index].Cells[5].Controls[0]).Text.ToString();
            CheckBoxList list = (CheckBoxList)this.ManagerList.Rows[index].FindControl("ManagerRoleIdList");
            // The string starts with a comma, and each selected item appends "id,". Selecting
            // items 3 and 7 gives ",3,7,", and selecting none leaves ",".
            string roleId = @",";
            for (int i = 0; i < list.Items.Count; i++)
            {
                if (list.Items[i].Selected)
                {
                    roleId = string.Format("{1}{0},", list.Items[i].Value, roleId);
                }
            }
            string[,] updateItem;
            // An empty password box keeps the stored hash. Only a non-empty password is written,
            // as its hash.
            if (password == "")
            {
                string[,] updateItem1 = {{"PenName",penName, "NVarChar", "32"},{"UpTime", System.DateTime.Now.ToString(),"dateTime","0"},
                                    {"RoleId", roleId,"NVarChar","0"},{"loginUrl",loginUrl,"NVarChar","0"}};
                updateItem = updateItem1;
            }
            else
            {
                string[,] updateItem1 = {{"Password",passwordMd5, "NVarChar", "32"},{"PenName",penName, "NVarChar", "32"},{"UpTime", System.DateTime.Now.ToString(),"dateTime","0"},
                                    {"RoleId", roleId,"NVarChar","0"},{"loginUrl",loginUrl,"NVarChar","0"}};
                updateItem = updateItem1;                
            }
            DbFactory dbFactory = new DbFactory();
            IDb idb = dbFactory.DriverDb();
            idb.Open();
            idb.Update("manager", updateItem, string.Format("ManagerId={0}", manageId));
            idb.Close();
            this.Msg.Text = string.Format("管理员 {0} 的信息修改成功!", manageName);
            this.Msg.Visible = true;
            this.MsgUpdatePanel.Update();
        }
        // The row leaves edit mode and the grid is rebound even when validation failed.
        ManagerList.EditIndex = -1;
        Bind();
    }

    protected void ManagerList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        if (!ManagerLogin.ValidateRole("D_Manager.aspx_c"))
        {
            // Deleting needs the "_c" role. Without it the delete is cancelled without a message.
            e.Cancel = true;
            return;
        }
        //得到该行的物理绑定Key
        int RowIndex = e.RowIndex;
        string manageId = ManagerList.DataKeys[RowIndex].Values[0].ToString();

        DbFactory dbFactory = new DbFactory();
        IDb idb = dbFactory.DriverDb();
        idb.Open();
        // This is a hard delete: the account row is removed from the manager table.
        idb.Delete("manager", string.Format("ManagerId={0}", manageId));
        idb.Close();
        Bind();
        this.Msg.Text = "管理员删除成功！";
        this.Msg.Visible = true;
        this.MsgUpdatePanel.Update();
    }

    protected void ManagerList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        //判断删除权限，如果没有则不显示按钮
        Button EditBt = (Button)e.Row.FindControl("EditBt");
        Button DelBt = (Button)e.Row.FindControl("DelBt");
        // Rows with DelBt are expected to carry EditBt too. Each button is disabled when its own
        // role is missing.
        if (DelBt != null)
        {
            if (!ManagerLogin.ValidateRole("D_Manager.aspx_b"))
            {
                EditBt.Enabled = false;
            }
            if (!ManagerLogin.ValidateRole("D_Manager.aspx_c"))
            {
                DelBt.Enabled = false;
            }
        }
        // Only rows whose template contains the role list get it bound here, from _roleTable.
        CheckBoxList list = (CheckBoxList)e.Row.FindControl("ManagerRoleIdList");
        if (list != null)
        {
            list.DataSource = _roleTable;
            list.DataValueField = "RoleId";
            list.DataTextField = "Title";
            list.DataBind();
            string selectedRoleIds = ((HiddenField)e.Row.FindControl("RoleIdHiddenField")).Value;
            for (int i = 0; i < list.Items.Count; i++)
            {
                string roleId = list.Items[i].Value;
                // Wrapping the id in commas prevents partial matches: id 3 is not selected by
                // ",13," but is selected by ",3,7,".
                if (selectedRoleIds.Contains("," + roleId + ","))
                {
                    list.Items[i].Selected = true;
                    
                }
            }
        }
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        if (IsValid)
        {
            if (!ManagerLogin.ValidateRole("D_Manager.aspx_a"))
            {
                this.Msg.Text = "您无此权限";
                this.Msg.Visible = true;
                this.MsgUpdatePanel.Update();
                return;
            }
            // This builds the same comma-wrapped role format that the inline edit writes and
            // RowDataBound matches.
            string roleId = @",";
            for (int i = 0; i < ManagerRoleCheckBoxList.Items.Count; i++)
            {
                if (ManagerRoleCheckBoxList.Items[i].Selected)
                {
                    roleId = string.Format("{1}{0},", ManagerRoleCheckBoxList.Items[i].Value, roleId);
                }
            }
            // The password is stored as its Function.MD5 hash, the same form the inline edit
            // writes.
            string[,] manageItem ={ { "ManagerName", ManagerName.Text.ToString(), "NVarChar", "32" },
                                    { "Password",  Function.MD5(Password.Text.ToString()), "NVarChar", "32" },
                                    {"PenName",  PenName.Text.ToString(), "NVarChar", "32" },{"RoleId",  roleId, "NVarChar", "0" },
                                    {"LoginUrl",  LoginUrl.Text.ToString(), "NVarChar", "0" }
                                      };
            DbFactory dbFactory = new DbFactory();
            IDb idb = dbFactory.DriverDb();
            idb.Open();
            idb.Insert("manager", manageItem);
            idb.Close();
            this.Msg.Text = "管理员添加成功！";
            this.Msg.Visible = true;
            // Only the name and pen name boxes are cleared after adding.
            ManagerName.Text = "";
            PenName.Text = "";
            Bind();
            this.MsgUpdatePanel.Update();
            this.ManagerListUpdatePanel.Update();
        }
    }
    protected void ManagerNameValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        DbFactory dbFactory = new DbFactory();
        IDb idb = dbFactory.DriverDb();
        idb.Open();
        // This counts accounts with the same name, with quotes doubled for the literal. Any count
        // above zero fails validation, so duplicate names are refused.
        int bCount = idb.Scalar("count('ManagerName')", "manager",string.Format("ManagerName='{0}'",args.Value.ToString().Replace("'", "''")));
        idb.Close();
        if (bCount>0)
            args.IsValid = false;
        else
            args.IsValid = true;
    }
}
