/*
 * Maintains the polls for the current site language: it lists them in a grid, and one form both
 * adds and edits a poll whose options and vote counts are stored as pipe-separated text.
 * VoteList_RowCommand sets SaveType to the add or edit marker and, for an edit, loads the row into
 * the form with pipes turned into line breaks. Save_Click reads that marker, checks the matching
 * role, normalizes the two text boxes and inserts or updates the Vote row. Role keys D_Vote.aspx
 * with suffix a, b and c gate add, edit and delete.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Data;

public partial class manage_Vote : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.Visible = false;
        if (!this.IsPostBack) {
            // This check runs only on the first load; row commands re-enable Save, and Save_Click
            // checks the role again.
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Vote.aspx_a")) {
                Save.Enabled = false;
            }
            this.Bind();
        }
    }
    protected void Bind() {
        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        // Only polls for the current site language are listed, newest VoteId first.
        string Values = string.Format("SiteLanguage={0} ",PelsaVio.Web.ManageSiteInfo.SiteLanguage());
        DataTable dt = db.DataTable("VoteId,Title,Type,Locked", "Vote", Values, "VoteId DESC");
        db.Close();
        VoteList.DataSource = dt;
        VoteList.DataBind();
    }
    protected void VoteList_PageIndexChanging(object sender, GridViewPageEventArgs e) {
        VoteList.PageIndex = e.NewPageIndex;
        Bind();
    }
    protected void VoteList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e) {
        
    }
    protected void VoteList_RowDeleting(object sender, GridViewDeleteEventArgs e) {
        int rowindex = e.RowIndex;
        // The delete permission is checked before the key lookup, and a cancel leaves the row in
        // place.
        if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Vote.aspx_c")) {
            e.Cancel = true;
            return;
        }
        string id = VoteList.DataKeys[rowindex].Values[0].ToString();
        DbFactory fac = new DbFactory();
        IDb db = fac.DriverDb();
        db.Open();
        // The id comes from the grid's DataKeys for the clicked row.
        db.Delete("vote", string.Format("VoteId={0}",id));
        db.Close();
        this.Bind();
        this.Msg.Text = "投票删除成功！";
        this.Msg.Visible = true;
        this.MsgUpdatePanel.Update();
        this.VoteListUpdatePanel.Update();
    }
    protected void VoteList_RowEditing(object sender, GridViewEditEventArgs e) {
        
    }
    protected void VoteList_RowUpdating(object sender, GridViewUpdateEventArgs e) {
        
    }
    protected void VoteList_RowDataBound(object sender, GridViewRowEventArgs e) {
        Button AddBt = (Button)e.Row.FindControl("AddBt");
        Button EditBt = (Button)e.Row.FindControl("EditBt");
        Button DelBt = (Button)e.Row.FindControl("DelBt");
        // DelBt exists only in data rows, so header and footer rows skip the role checks.
        if (DelBt != null) {
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Vote.aspx_a")) {
                AddBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Vote.aspx_b")) {
                EditBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Vote.aspx_c")) {
                DelBt.Enabled = false;
            }
        }
    }
    protected void Save_Click(object sender, EventArgs e) {
        if (this.IsValid) {
            string type = this.SaveType.Text.Trim();
            //添加须有添加权限，编辑须有编辑权限
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(type == "添加" ? "D_Vote.aspx_a" : "D_Vote.aspx_b")) {
                this.Msg.CssClass = "errorMsg";
                this.Msg.Text = "您无此权限";
                this.Msg.Visible = true;
                this.MsgUpdatePanel.Update();
                return;
            }
            if (type == "添加") {
                int Num = 0;
                string Labels = "";
                string Values = "";
                // Outer line breaks are trimmed, each CRLF becomes a pipe, and Num is the number
                // of pieces; for example, three option lines give Num 3. An empty box still splits
                // into one empty piece, so Num is at least 1.
                Labels = this.LabelStr.Text.Trim('\n', '\r').Replace("\r\n", "|");
                string[] Str = Labels.Split('|');
                Num = Str.Length;
                // Joining the split pieces rebuilds the same string.
                Labels = string.Join("|", Str);
                Values = this.ValueStr.Text.Trim('\n', '\r').Replace("\r\n", "|");
                Str = Values.Split('|');
                //票数行少于选项时（空白即无行），缺的票数记为0
                int given = Values == "" ? 0 : Str.Length;
                // Str grows to at least Num entries, positions from given upward are set to "0",
                // and only the first Num counts are kept. For example, counts 5 and 2 with three
                // options give 5|2|0, while four counts with three options drop the fourth.
                Array.Resize(ref Str, Math.Max(Str.Length, Num));
                for (int i = given; i < Num; i++) Str[i] = "0";
                Values = string.Join("|", Str, 0, Num);
                DbFactory Fac = new DbFactory();
                IDb Db = Fac.DriverDb();
                Db.Open();
                // Each row is column, value, type name and size; Type and Locked store the
                // dropdowns' selected values as bits.
                string[,] arrStr ={
                                          {"Title",this.VoteTitle.Text,"NVarChar","32"}, 
                                          {"VoteNum",Num.ToString(),"int","0"}, 
                                          {"Type",this.TypeList.SelectedValue,"bit","0"}, 
                                          {"Locked",this.LockedList.SelectedValue,"bit","0"}, 
                                          {"LabelStr",Labels,"NText","0"}, 
                                          {"ValueStr",Values,"NText","0"},             
                                          {"SiteLanguage",PelsaVio.Web.ManageSiteInfo.SiteLanguage(),"int","0"}             
                };
                Db.Insert("Vote",arrStr);
                Db.Close();
                this.Msg.Text = "投票添加成功！";
                this.Msg.Visible = true;
                this.VoteTitle.Text = "";
                this.LabelStr.Text = "";
                this.ValueStr.Text = "";
                // SelectedIndex -1 clears both dropdown selections after the add.
                this.TypeList.SelectedIndex = -1;
                this.LockedList.SelectedIndex = -1;
                this.Bind();
            }
            else {
                // This repeats the add branch's normalization; the update writes no SiteLanguage,
                // so the poll keeps its language.
                int Num = 0;
                string Labels = "";
                string Values = "";
                Labels = this.LabelStr.Text.Trim('\n', '\r').Replace("\r\n", "|");
                string[] Str = Labels.Split('|');
                Num = Str.Length;
                Labels = string.Join("|", Str);
                Values = this.ValueStr.Text.Trim('\n', '\r').Replace("\r\n", "|");
                Str = Values.Split('|');
                //票数行少于选项时（空白即无行），缺的票数记为0
                int given = Values == "" ? 0 : Str.Length;
                Array.Resize(ref Str, Math.Max(Str.Length, Num));
                for (int i = given; i < Num; i++) Str[i] = "0";
                Values = string.Join("|", Str, 0, Num);
                DbFactory Fac = new DbFactory();
                IDb Db = Fac.DriverDb();
                Db.Open();
                string[,] arrStr ={
                                          {"Title",this.VoteTitle.Text,"NVarChar","32"}, 
                                          {"VoteNum",Num.ToString(),"int","0"}, 
                                          {"Type",this.TypeList.SelectedValue,"bit","0"}, 
                                          {"Locked",this.LockedList.SelectedValue,"bit","0"}, 
                                          {"LabelStr",Labels,"NText","0"}, 
                                          {"ValueStr",Values,"NText","0"}
                };
                int editId;
                // editId is 0 if EditId is missing or not a number.
                int.TryParse(this.EditId.Value, out editId);
                Db.Update("Vote", arrStr, string.Format("VoteId ={0}",editId));
                Db.Close();
                this.Msg.Text = "投票更新成功！";
                this.Msg.Visible = true;
                this.Bind();
            }
            this.MsgUpdatePanel.Update();
            this.VoteListUpdatePanel.Update();
        }
    }

    protected void VoteList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string cmdName = e.CommandName;
        string cmdValue = e.CommandArgument.ToString();
        switch (cmdName) {
            case "addVote":
                this.SaveType.Text = "添加";
                this.Save.Text = "添加投票";
                // Save is re-enabled for both commands even when Page_Load disabled it; the role
                // check in Save_Click still applies.
                this.Save.Enabled = true;
                this.VoteTitle.Text = "";
                this.LabelStr.Text = "";
                this.ValueStr.Text = "";


                break;
            case "editVote":
                this.SaveType.Text = "编辑";
                this.Save.Text = "编辑投票";
                this.Save.Enabled = true;
                this.EditId.Value = cmdValue;

                int voteId;
                int.TryParse(cmdValue, out voteId);
                DbFactory fac = new DbFactory();
                IDb db = fac.DriverDb();
                db.Open();
                DataRow dr = db.TopRow("Title,VoteId,Type,Locked,LabelStr,ValueStr", "vote", string.Format("voteId={0}",voteId), "");
                db.Close();
                this.VoteTitle.Text = (string)dr["Title"];
                // Type and Locked are read as text and lowercased before the matching dropdown
                // item is selected.
                this.TypeList.SelectedValue = ((string)dr["Type"]).ToLower();
                this.LockedList.SelectedValue = ((string)dr["Locked"]).ToLower();
                // Stored pipes are turned back into line breaks, so Save_Click's CRLF-to-pipe step
                // restores the same stored string.
                this.LabelStr.Text = ((string)dr["LabelStr"]).Replace("|","\r\n");
                this.ValueStr.Text = ((string)dr["ValueStr"]).Replace("|","\r\n");


                break;
        }
        // The save form's update panel is refreshed so the new mode and values appear.
        this.VoteSaveUpdatePanel.Update();
    }
}
