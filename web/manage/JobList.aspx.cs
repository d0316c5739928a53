/*
 * Manages job postings under the current menu. It lists them with an optional keyword search,
 * adds, edits and hard-deletes them, and prefills new postings with a per-menu content template
 * from JobConfig. Bind both reloads the grid and resets the form, setting StartTime to the current
 * time and JobContent to the template, so a caller that must keep the form's values saves and
 * restores them around it. The IsSearch hidden field carries search mode across postbacks, so
 * paging keeps the filter until an add or edit clears it. Add, edit and delete each need a
 * different role built from the menu id, checked both when writing and when rows are bound.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_JobList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {            
        this.Msg.Visible = false;
        // The class is reset on each request because the permission error paths switch it to
        // errorMsg.
        this.Msg.CssClass = "msg";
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
        //MenuId
        string menuId = ManageSiteInfo.GetMenuId();
        //检测是否有读取权限
        if (!ManagerLogin.ValidateRole(string.Format("5_{0}_d", menuId)))
        {
            // Only Save is disabled here. RowCommand re-enables it, which is why Save_Click
            // repeats the role checks.
            this.Save.Enabled = false;
        }
        DbFactory dbFactory = new DbFactory();
        IDb idb = dbFactory.DriverDb();
        idb.Open();
        System.Data.DataRow menuRow = idb.TopRow("MenuName,MenuId,FileName", "menu", string.Format("MenuId={0}", menuId), "");
        // MenuName and FileName are cast directly to string, so these columns must be non-null.
        string menuName = (string)menuRow["MenuName"];
        string fileName = (string)menuRow["FileName"];
        //菜单名称
        MenuName.Text = menuName;
        SearchMenuName.Text = menuName;
        string strWhere;
        // In search mode a non-empty key adds a LIKE filter on Title or JobContent. Otherwise only
        // MenuId filters the list.
        if (IsSearch.Value == "1")
        {
            strWhere = string.Format("MenuId={0}", menuId);
            string key = this.SearchKey.Text;
            if (key != "" & key != null)
            {
                // Single quotes are doubled for the SQL literal, so the key a'b becomes LIKE
                // '%a''b%'.
                strWhere = string.Format("{0} AND (Title LIKE '%{1}%' OR JobContent LIKE '%{1}%')", strWhere, key.Replace("'", "''"));
            }
        }
        else
        {
            strWhere = string.Format("MenuId={0}", menuId);
        }
        // Jobs are listed with the latest EndTime first.
        DataTable resultTable = idb.DataTable("JobId,Title,StartTime,EndTime", "Job", strWhere, "EndTime DESC");
        DataRow configRow = idb.TopRow("JobContentTemplate", "JobConfig", string.Format("MenuId={0}", menuId), "");
        idb.Close();
        this.JobList.DataSource = resultTable;
        this.JobList.DataBind();
        // Every bind overwrites StartTime with the current time and JobContent with the menu's
        // template, discarding what the form held. JobTitle and EndTime are left alone.
        this.StartTime.Text = DateTime.Now.ToString();
        //内容模板
        this.JobContent.Value = configRow["JobContentTemplate"].ToString();
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        if (this.IsValid)
        {
            //MenuId
            string menuId = ManageSiteInfo.GetMenuId();
            //File
            string fileName = ManageSiteInfo.GetFileName();
            //SiteLanguage
            string siteLanguage = ManageSiteInfo.SiteLanguage();
            //保存类型
            string saveType = this.SaveType.Text.Trim();

            // Adding needs the "_d" role suffix and editing the "_b" suffix, so each branch checks
            // its own.
            if (saveType == "添加")
            {
                if (!ManagerLogin.ValidateRole(string.Format("5_{0}_d", menuId)))
                {
                    this.Msg.CssClass = "errorMsg";
                    this.Msg.Text = "您无此权限";
                    this.Msg.Visible = true;
                    this.MsgUpdatePanel.Update();
                    return;
                }
                //添加
                DbFactory dbFactory = new DbFactory();
                IDb idb = dbFactory.DriverDb();
                idb.Open();
                // Each row is a column, a value, a type name and a size figure. MenuId and
                // SiteLanguage are set only when adding.
                string[,] jobFields ={ { "MenuId", menuId, "int", "0" },
                           { "Title", this.JobTitle.Text, "NVarChar", "0" },
                           { "JobContent", this.JobContent.Value.ToString(), "NText", "0" }, { "StartTime", this.StartTime.Text, "DateTime","0" },
                           { "EndTime", this.EndTime.Text, "DateTime","0" }, { "SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0" } };
                idb.Insert("Job", jobFields);
                idb.Close();
                this.Msg.Text = "职位添加成功！";
                this.Msg.Visible = true;
                this.JobTitle.Text = "";
                this.JobContent.Value = "";
                StartTime.Text = DateTime.Now.ToString();
                // Clearing search mode makes the rebind show all jobs of the menu, so the new
                // posting is visible.
                IsSearch.Value = "0";
                Bind();
            }
            else
            {
                if (!ManagerLogin.ValidateRole(string.Format("5_{0}_b", menuId)))
                {
                    this.Msg.CssClass = "errorMsg";
                    this.Msg.Text = "您无此权限";
                    this.Msg.Visible = true;
                    this.MsgUpdatePanel.Update();
                    return;
                }

                DbFactory dbFactory = new DbFactory();
                IDb idb = dbFactory.DriverDb();
                idb.Open();
                // Captured before Bind, which replaces StartTime and JobContent with the current
                // time and the template. They are restored afterwards so the form still shows the
                // job just saved.
                string startTime = this.StartTime.Text.ToString();
                string jobContent = this.JobContent.Value;
                string[,] jobFields ={ 
                           { "Title", this.JobTitle.Text, "NVarChar", "0" },
                           { "JobContent",jobContent, "NText", "0" },
                           { "StartTime", this.StartTime.Text, "DateTime","0" },
                           { "EndTime", this.EndTime.Text, "DateTime","0" } };
                // EditId is set by the editJob command. If it is empty, int.Parse throws
                // FormatException.
                idb.Update("Job", jobFields, string.Format("JobId ={0}", int.Parse(this.EditId.Value)));
                idb.Close();
                this.Msg.Text = "职位更新成功！";
                this.Msg.Visible = true;
                IsSearch.Value = "0";
                Bind();
                StartTime.Text = startTime;
                JobContent.Value = jobContent;


            }
            this.MsgUpdatePanel.Update();
            this.JobListUpdatePanel.Update();
        }
    }

    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        try
        {
            // Only whether the text parses matters. Text that Convert.ToDateTime cannot read under
            // the current thread culture throws, and that marks the value invalid.
            Convert.ToDateTime(args.Value);
            args.IsValid = true;
        }
        catch
        {
            args.IsValid = false;
        }
    }

    protected void JobList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        this.JobList.PageIndex = e.NewPageIndex;
        // The rebind keeps search mode because Bind reads IsSearch itself.
        Bind();
    }

    protected void JobList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
    }

    protected void JobList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Deleting needs the "_c" suffix. Without it the delete is cancelled without a message.
        if (!ManagerLogin.ValidateRole(string.Format("5_{0}_c", ManageSiteInfo.GetMenuId())))
        {
            e.Cancel = true;
            return;
        }
        //得到该行的物理绑定Key
        int RowIndex = e.RowIndex;
        string Id = this.JobList.DataKeys[RowIndex].Values[0].ToString();

        DbFactory dbFactory = new DbFactory();
        IDb idb = dbFactory.DriverDb();
        idb.Open();
        // This is a hard delete: the row is removed from the Job table rather than flagged.
        idb.Delete("job", string.Format("JobId={0}", Id));
        idb.Close();
        // Besides refreshing the list, this rebind also resets StartTime and JobContent in the
        // form.
        Bind();
        this.Msg.Text = "职位删除成功！";
        this.Msg.Visible = true;
        this.MsgUpdatePanel.Update();
    }

    protected void JobList_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }

    protected void JobList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
    }

    protected void Search_Click(object sender, EventArgs e)
    {
        // The flag lives in a hidden field, so later paging postbacks keep filtering by the key.
        IsSearch.Value = "1";
        Bind();
    }

    protected void JobList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // DataItemIndex counts across all pages, so subtracting the page offset gives the position
        // on the page. Header rows have DataItemIndex -1 and are skipped. For example, with
        // PageIndex 1 and PageSize 10, the header gives -1 - 10 = -11, while the third data row
        // gives 12 - 10 = 2.
        int Index = e.Row.DataItemIndex - this.JobList.PageIndex * this.JobList.PageSize;
        if (Index < 0)
        {
            return;
        }
        //MenuId
        string menuId = ManageSiteInfo.GetMenuId();
        //判断删除权限，如果没有则不显示按钮
        Button DelBt = (Button)e.Row.FindControl("DelBt");
        Button EditBt = (Button)e.Row.FindControl("EditBt");
        Button AddBt = (Button)e.Row.FindControl("AddBt");
        // Rows that carry DelBt are expected to carry AddBt and EditBt too. Each button is
        // disabled when its own role suffix is missing: _d for add, _c for delete, _b for edit.
        if (DelBt != null)
        {
            if (!ManagerLogin.ValidateRole(string.Format("5_{0}_d", menuId)))
            {
                AddBt.Enabled = false;
            }
            if (!ManagerLogin.ValidateRole(string.Format("5_{0}_c", menuId)))
            {
                DelBt.Enabled = false;
            }
            //编辑按钮
            if (!ManagerLogin.ValidateRole(string.Format("5_{0}_b", menuId)))
            {
                EditBt.Enabled = false;
            }
        }
    }

    protected void JobList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string command = e.CommandName;
        // The argument is read for every command but used only by editJob.
        string id = e.CommandArgument.ToString();
        switch (command)
        {
            case "addJob":
                this.SaveType.Text = "添加";
                this.Save.Text = "添加职位";
                // Save is re-enabled even if Bind disabled it, and Save_Click checks the role
                // again before writing.
                this.Save.Enabled = true;
                this.JobTitle.Text = "";
                DbFactory dbFactory = new DbFactory();
                IDb idb = dbFactory.DriverDb();
                idb.Open();
                // Add mode starts from the menu's template rather than an empty editor. StartTime
                // and EndTime keep their current text.
                System.Data.DataRow configRow = idb.TopRow("JobContentTemplate", "JobConfig", string.Format("MenuId={0}", ManageSiteInfo.GetMenuId()), "");

                idb.Close();
                this.JobContent.Value = configRow["JobContentTemplate"].ToString();
                break;
            //编辑按键
            case "editJob":
                //编辑状态
                this.SaveType.Text = "编辑";
                this.Save.Text = "编辑职位";
                this.Save.Enabled = true;
                this.EditId.Value = id;
                DbFactory dbFactory1 = new DbFactory();
                IDb idb1 = dbFactory1.DriverDb();
                idb1.Open();
                // All columns are loaded. Title and JobContent are cast directly, so a DBNull in
                // either throws InvalidCastException, while the dates are shown through ToString.
                System.Data.DataRow row = idb1.TopRow("*", "job", string.Format("jobId={0}", id), "");
                idb1.Close();
                this.JobTitle.Text = (string)row["Title"];
                this.JobContent.Value = (string)row["JobContent"];
                this.StartTime.Text = row["StartTime"].ToString();
                this.EndTime.Text = row["EndTime"].ToString();
                break;
            default: break;

        }
        // The form panel is refreshed for every command, unknown ones included.
        this.JobSaveUpdatePanel.Update();
    }

}
