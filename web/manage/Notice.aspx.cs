/*
 * Manages the notices of the current site language on an admin page. A GridView lists the notices
 * newest first, and a form below it adds a new notice or edits one picked from the grid. Bind is
 * the single path that reloads the grid, always filtering by site language and, once IsSearch is
 * "1", by a keyword matched against title and body. Row commands fill the form and set SaveType
 * and EditId, which Save_Click reads to choose insert or update. Role codes ending in _a, _b and
 * _c gate add, edit and delete, both when buttons render and when the actions run.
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

public partial class manage_Notice : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Msg is hidden at the start of every request, so a message shows only on the postback
        // that sets it.
        Msg.Visible = false;

        if (!IsPostBack)
        {
            // Without the add role, Save starts disabled; the addNotice and editNotice row
            // commands enable it again.
            if (!ManagerLogin.ValidateRole("D_Notice.aspx_a"))
            {
                Save.Enabled = false;
            }

            Bind();
        }
    }
    protected void Bind()
    {
        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();
        db.Open();
        // Every branch starts the filter with the site-language condition, and a search can only
        // add to it.
        string where; 
        //---------------查询-------------
        if (IsSearch.Value == "1")
        {
            where = string.Format("SiteLanguage={0} ", ManageSiteInfo.SiteLanguage());
            string NoticeTitleKeyValue = NoticeTitleKey.Text;
            // An empty or null keyword adds no text filter; a keyword such as O'Neil becomes LIKE
            // '%O''Neil%', with the quote doubled so it stays inside the SQL literal.
            if (!( NoticeTitleKeyValue == "" | NoticeTitleKeyValue == null))
            {
                where = string.Format("{0} AND (Title LIKE '%{1}%' OR NoticeContent LIKE '%{1}%')", where, NoticeTitleKeyValue.Replace("'", "''"));
            }
        }
        else
        {
            where = string.Format("SiteLanguage={0} ", ManageSiteInfo.SiteLanguage());
        }
        //---------------查询-------------
        DataTable dt=db.DataTable("NoticeId,Title,AddTime","Notice",where,"AddTime DESC");
        // The rows are already loaded into dt, so the connection can close before data binding.
        db.Close();

        NoticeList.DataSource = dt;
        NoticeList.DataBind();

        // Every call to Bind resets the date field to now, including calls from paging, search and
        // delete.
        AddTime.Text = DateTime.Now.ToString();
        
    }
   
    protected void NoticeList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new page index must be set before Bind so that DataBind renders the requested page.
        NoticeList.PageIndex = e.NewPageIndex; 
        Bind();
    
    }
    protected void NoticeList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
    }
    protected void NoticeList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int RowIndex = e.RowIndex;
        // The delete role is checked again on the server, because a disabled button does not by
        // itself stop the event.
        if (!ManagerLogin.ValidateRole("D_Notice.aspx_c"))
        {
            e.Cancel = true;
            return;
        }
        // The key is read from DataKeys at the row's position on the current page, not from the
        // row's text.
        string NoticeId = NoticeList.DataKeys[RowIndex].Values[0].ToString();
        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();
        db.Open();
        db.Delete("notice", string.Format("NoticeId={0}", NoticeId));
        db.Close();
        Bind();
        Msg.Text = "公告删除成功！";
        Msg.Visible = true;
        // The message and list panels are refreshed explicitly so the partial postback shows the
        // new state.
        MsgUpdatePanel.Update();
        NoticeListUpdatePanel.Update(); 
    }
    protected void NoticeList_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }
    protected void NoticeList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
    }
    
    protected void Search_Click(object sender, EventArgs e)
    {
        // Nothing on this page resets IsSearch, so later binds from paging or saving keep applying
        // the keyword.
        IsSearch.Value = "1";
        Bind();
    }
    protected void NoticeList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
            Button AddBt=(Button)e.Row.FindControl("AddBt");
            Button EditBt = (Button)e.Row.FindControl("EditBt");
            Button DelBt = (Button)e.Row.FindControl("DelBt");

            // A row where DelBt is found is taken as a row that carries the action buttons; other
            // rows are skipped.
            if (DelBt != null)
            {
                if (!ManagerLogin.ValidateRole("D_Notice.aspx_a"))
                {
                    AddBt.Enabled = false;
                }

                if (!ManagerLogin.ValidateRole("D_Notice.aspx_b"))
                {
                    EditBt.Enabled = false;
                }

                if (!ManagerLogin.ValidateRole("D_Notice.aspx_c"))
                {
                    DelBt.Enabled = false;
                }
            }
    }
    /// <summary>
    /// Accepts any AddTime text that Convert.ToDateTime can parse under the current culture and
    /// rejects all other text.
    /// </summary>
    protected void CustomValidator1_ServerValidate1(object source, ServerValidateEventArgs args)
    {
        try
        {
            Convert.ToDateTime(AddTime.Text);
            args.IsValid = true;
        }
        catch
        {
            args.IsValid = false;
        }
    }
    protected void Save_Click(object sender, EventArgs e)
    {
        if (IsValid)
        {
            // Only the exact label 添加 means add; any other value of SaveType is treated as an
            // edit.
            string savetype = SaveType.Text.Trim();
            //添加须有添加权限，编辑须有编辑权限
            if (!ManagerLogin.ValidateRole(savetype == "添加" ? "D_Notice.aspx_a" : "D_Notice.aspx_b"))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
            ///添加
            if (savetype == "添加")
            {
                DbFactory df = new DbFactory();
                IDb db = df.DriverDb();
                db.Open();
                // Each row of para describes one column as a name, a string value and a type name,
                // with the fourth entry "0" in every row.
                string[,] para = new string[4, 4];
                para[0, 0] = "Title";
                para[0, 1] = NoticeTitle.Text;
                para[0, 2] = "NVarChar";
                para[0, 3] = "0";
                para[1, 0] = "NoticeContent";
                para[1, 1] = NoticeContent.Value.ToString();
                para[1, 2] = "NText";
                para[1, 3] = "0";
                para[2, 0] = "AddTime";
                para[2, 1] = AddTime.Text;
                para[2, 2] = "dateTime";
                para[2, 3] = "0";
                para[3, 0] = "SiteLanguage";
                para[3, 1] = ManageSiteInfo.SiteLanguage();
                para[3, 2] = "int";
                para[3, 3] = "0";

                // The finally block closes the connection even if Insert throws; the exception
                // still propagates, so no success message is shown.
                try
                {
                    db.Insert("Notice", para);
                }
                finally
                {
                    db.Close();
                }
                Msg.Text = "公告添加成功！";
                Msg.Visible = true;
                NoticeTitle.Text = "";
                NoticeContent.Value = "";
                Bind();
                AddTime.Text = DateTime.Now.ToString();
            }
            else
            {
                DbFactory df = new DbFactory();
                IDb db = df.DriverDb();
                db.Open();
                string updateTime = AddTime.Text.ToString();
             
                // An edit writes only these three columns, so the stored SiteLanguage stays
                // unchanged.
                string[,] para = new string[3, 4];
                para[0, 0] = "Title";
                para[0, 1] = NoticeTitle.Text.ToString();
                para[0, 2] = "NVarChar";
                para[0, 3] = "0";
                para[1, 0] = "AddTime";
                para[1, 1] = updateTime;
                para[1, 2] = "DateTime";
                para[1, 3] = "0";
                para[2, 0] = "NoticeContent";
                para[2, 1] = NoticeContent.Value.ToString();
                para[2, 2] = "NText";
                para[2, 3] = "0";
                int editNoticeId;
                // If EditId does not parse as an integer, editNoticeId stays 0 and the update
                // targets NoticeId=0.
                int.TryParse(EditId.Value, out editNoticeId);
                try
                {
                    db.Update("Notice", para, string.Format("NoticeId ={0}", editNoticeId));
                }
                finally
                {
                    db.Close();
                }

                Msg.Text = "公告更新成功！";
                Msg.Visible = true;
                Bind();
                // Bind has just set the date field to now, so the edited time is written back to
                // keep the saved value on screen.
                AddTime.Text = updateTime;
            }

            MsgUpdatePanel.Update();
            NoticeListUpdatePanel.Update(); 
        }
    }
    protected void NoticeList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string CommandName = e.CommandName;
        string CommandArg = e.CommandArgument.ToString();
        switch (CommandName)
        {
            case "addNotice":
                // This label is the value Save_Click compares against to decide between insert and
                // update.
                SaveType.Text="添加";
                Save.Text = "添加公告";
                Save.Enabled = true;
                NoticeTitle.Text = "";
                NoticeContent.Value = "";
                AddTime.Text = DateTime.Now.ToString();
                break;
            case "editNotice":
                SaveType.Text = "编辑";
                Save.Text = "编辑公告";
                Save.Enabled = true;
                // EditId keeps the raw argument, and Save_Click parses it again when it saves.
                EditId.Value = CommandArg;
                DbFactory df = new DbFactory();
                IDb db = df.DriverDb();
                db.Open();
                int noticeId;
                int.TryParse(CommandArg, out noticeId);
                DataRow row = db.TopRow("Title,NoticeId,NoticeContent,AddTime", "notice", string.Format("noticeId={0}", noticeId),"");
                db.Close();                
                NoticeTitle.Text = (string)row["Title"];
                NoticeContent.Value= (string)row["NoticeContent"];
                AddTime.Text = Convert.ToString(row["AddTime"]);
                break;
        }
        // Only the form panel is refreshed here; the grid itself does not change on a row command.
        NoticeSaveUpdatePanel.Update();
    }
}
