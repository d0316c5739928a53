/*
 * Lists the resumes of the current menu in a grid, optionally filtered by a keyword, and lets a
 * manager delete a resume or change its remark. Bind is the shared path: it reads the menu, builds
 * a WHERE clause, queries the Resume table and binds the grid, and every paging or data-changing
 * handler calls it again. The hidden IsSearch field keeps search mode across postbacks. A row
 * command loads one resume into the edit panel and stores its id in EditId, which Edit_Click later
 * reads to update only the Remark column. Role strings of the form 5_{menuId}_f and 5_{menuId}_e
 * gate deleting and editing.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_ResumeList : System.Web.UI.Page  
{
    protected void Page_Load(object sender, EventArgs e)
    {
        

        // Hidden on every request; only handlers that report an outcome make it visible again.
        Msg.Visible = false;
        if (!IsPostBack)
        {
            // Postbacks skip this because each event handler rebinds after it changes the data or
            // the page.
            Bind();
        }

    }
     #region common 私有方法

    protected void Bind()
    {
        string menuId = ManageSiteInfo.GetMenuId();
        string menuName = ManageSiteInfo.GetMenuName();
        MenuName.Text = menuName;
        MenuName1.Text = menuName;

        long menuIdValue;
        // A non-numeric menu id returns before any query, so the labels are set but the grid is
        // not rebound.
        if (!long.TryParse(menuId, out menuIdValue))
        {
            return;
        }

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();
        db.Open();

        string whereString;

        // IsSearch becomes "1" only in Search_Click and stays set, so later paging, deletes and
        // edits rebind with the same keyword filter.
        if (this.IsSearch.Value == "1")
        {
            whereString = string.Format("MenuId={0} ", menuIdValue);

            string key = this.ResumeTitleKey.Text;
            if (!(key == "" || key==null))
            {
                // Doubling single quotes keeps the keyword inside the quoted LIKE literal, e.g.
                // O'Neil becomes O''Neil.
                key = key.Replace("'", "''");
                whereString = whereString + string.Format("AND (JobTitle LIKE '%{0}%' OR ResumeContent LIKE '%{0}%' OR Remark LIKE '%{0}%') ", key);
            }

        }
        else
        {
            whereString = string.Format("MenuId={0}", menuIdValue);
        }

        // Rows come back newest first; the grid pages over this whole table.
        DataTable dt = db.DataTable("ResumeID,JobTitle,FullName,AddTime", "Resume", whereString, "AddTime DESC");
        db.Close();

        ResumeList.DataSource = dt;
        ResumeList.DataBind();

    }
    #endregion

    #region ResumeList 事件处理
    protected void ResumeList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        ResumeList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void ResumeList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {

    }

    protected void ResumeList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

        // The same role that disables the delete button in RowDataBound is checked again here, and
        // the delete is cancelled without it.
        if (!ManagerLogin.ValidateRole(string.Format("5_{0}_f", ManageSiteInfo.GetMenuId())))
        {
            e.Cancel = true;
            return;
        }
        int index = e.RowIndex;
        // RowIndex is relative to the current page, and the first DataKeys value is used as the
        // resume id.
        string resumeid = ResumeList.DataKeys[index].Values[0].ToString();

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();
        db.Open();
        db.Delete("Resume", string.Format("ResumeId={0}", resumeid));
        db.Close();
        Bind();

        Msg.Text = "简历删除成功！";
        Msg.Visible = true;
        MsgUpdatePanel.Update();


    }

    protected void ResumeList_RowEditing(object sender, GridViewEditEventArgs e)
    {

    }

    protected void ResumeList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {

    }

    protected void Search_Click(object sender, EventArgs e)
    {
        IsSearch.Value = "1";
        Bind();
    }
    
    #endregion

    protected void ResumeList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // DataItemIndex counts across all pages, so the page offset is subtracted: on page 2 with
        // size 10, item 23 gives 3. Header and footer rows have index -1, so i is negative and
        // they return early.
        int i = e.Row.DataItemIndex - this.ResumeList.PageIndex * this.ResumeList.PageSize;
        if (i < 0) { return; }

        string menuId = ManageSiteInfo.GetMenuId();
        Button delBt = (Button)e.Row.FindControl("DelBt");
        Button editBt = (Button)e.Row.FindControl("EditBt");
        // Only rows that contain DelBt get their buttons adjusted.
        if (delBt != null)
        {
            if (!ManagerLogin.ValidateRole(string.Format("5_{0}_f",menuId)))
            {
                delBt.Enabled = false;
            }
            if (!ManagerLogin.ValidateRole(string.Format("5_{0}_e", menuId)))
            {
                editBt.Enabled = false;
            }
        }

    }
    protected void ResumeList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string cmdName = e.CommandName;
        string cmdArg = e.CommandArgument.ToString();


        switch (cmdName)
        {
            case "editResume":
                {

                    string menuId = ManageSiteInfo.GetMenuId();

                    long resumeId;
                    // A non-numeric argument leaves the panel unchanged, but the update at the end
                    // still runs.
                    if (!long.TryParse(cmdArg, out resumeId))
                    {
                        break;
                    }

                    // Clearing the CssClass removes the panel's styling; EditId remembers which
                    // resume Edit_Click will update.
                    ResumeEditPanel.CssClass = "";
                    EditId.Value = cmdArg;

                    DbFactory dbfactory = new DbFactory();
                    IDb db = dbfactory.DriverDb();
                    db.Open();
                    DataRow dr = db.TopRow("*", "Resume", string.Format("ResumeId={0}", resumeId),"");
                    db.Close();

                    this.ShowResumeId.Text = (string)dr["ResumeId"];
                    this.JobTitle.Text = (string)dr["JobTitle"];
                    this.FullName.Text = (string)dr["FullName"];
                    this.ResumeContent.Value = (string)dr["ResumeContent"];
                    this.AddTime.Text = (string)dr["AddTime"];
                    this.Remark.Text = (string)dr["Remark"];
                }
                break;
            default:
                break;
        }

        // Runs for every command, including ones the switch ignores.
        this.ResumeSaveUpdatePanel.Update();
    }

    protected void Edit_Click(object sender, EventArgs e)
    {

        if (Page.IsValid)
        {
            if (!ManagerLogin.ValidateRole(string.Format("5_{0}_e", ManageSiteInfo.GetMenuId())))
            {
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
            long editId;
            if (!long.TryParse(EditId.Value, out editId))
            {
                return;
            }

            DbFactory dbfactory = new DbFactory();
            IDb db = dbfactory.DriverDb();
            db.Open();

            // Each row gives a column name, its new value, a type name and a fourth value passed
            // to Update; only Remark is written.
            string[,] fields = new string[,]
            {
                { "Remark", this.Remark.Text, "NVarChar", "0" }
            };

            db.Update("Resume", fields, string.Format("ResumeId ={0}", editId));
            db.Close();

            //修改成功
           Msg.Text = "简历备注修改成功";
            Msg.Visible=true;

            // Both panels are refreshed so that the message and the rebound list appear together.
            Bind();
            MsgUpdatePanel.Update();
            ResumeListUpdatePanel.Update();
        }
    }
}
