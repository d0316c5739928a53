/*
 * Lists the feedback messages of the current admin menu in a grid, and lets a manager filter,
 * delete, view, answer and audit them. Bind builds the list query from the menu id and, once a
 * search has been run, from the answer-state dropdown and a keyword. Most handlers change the
 * database and then call Bind again. The editMessage row command fills the detail panel and stores
 * the message id in the EditId hidden field, which Edit_Click and the two audit handlers later
 * read. Per-menu role codes decide which buttons are enabled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_MessageList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The message label is hidden on every request, so a status text shows only on the request
        // that sets it.
        Msg.Visible = false;
        if (!IsPostBack)
        {
            // Postbacks keep the grid from view state; each handler that changes data calls Bind
            // itself.
            Bind();
        }
    }

    #region 列表展示部分
    /// <summary>
    /// 列表绑定 
    /// </summary>
    protected void Bind()
    {
        string MenuId = ManageSiteInfo.GetMenuId();
        string MenuName = ManageSiteInfo.GetMenuName();
        this.MenuName.Text = MenuName;
        this.MenuName1.Text = MenuName;

        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();
        db.Open();

        int menuId;
        // A menu id that does not parse leaves menuId at 0, which then filters on MenuId=0.
        int.TryParse(MenuId, out menuId);

        string strWhere;
        // IsSearch holds "1" once Search_Click has run, so paging after a search keeps the filter.
        if (this.IsSearch.Value=="1")
        {
            string IsAnswerType = this.IsAnswerList.SelectedValue.ToString();
            // The dropdown value "10" filters on the menu only; any other value is parsed as the
            // IsAnswer state, e.g. "0" gives "MenuId=5 AND IsAnswer = (0)".
            if (IsAnswerType=="10")
            {
                strWhere = string.Format("MenuId={0} ", menuId);
            }
            else
            {
                int isAnswer;
                int.TryParse(IsAnswerType, out isAnswer);
                strWhere = string.Format("MenuId={0} AND IsAnswer = ({1})", menuId, isAnswer);
            }

            string SearchKey = MessageTitleKey.Text;
            if (!(SearchKey == "" | SearchKey == null))
            {
                // The keyword is matched against both title and content, with single quotes
                // doubled so the SQL literal stays closed; e.g. O'Neil becomes O''Neil.
                strWhere = string.Format("{0} AND (Title LIKE '%{1}%' OR MessageContent LIKE '%{1}%') ", strWhere, SearchKey.Replace("'", "''"));
            }
        }
        else
        {
            strWhere = string.Format("MenuId={0}", menuId);
        }

        // Sorting on IsAnswer ASC puts IsAnswer 0 rows first, each group newest first.
        DataTable list = db.DataTable("MessageId,Title,AddIp,AddTime,IsAnswer,IsAuditing", "Message", strWhere, "IsAnswer ASC,AddTime DESC");
        db.Close();

        MessageList.DataSource = list;
        MessageList.DataBind();
    }

    protected void MessageList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        MessageList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void MessageList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
    }

    protected void MessageList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Deleting requires the "_a" role for this menu; without it the delete is cancelled with
        // no message.
        if (!ManagerLogin.ValidateRole(String.Format("4_{0}_a", ManageSiteInfo.GetMenuId())))
        {
            e.Cancel = true;
            return;
        }
        int index = e.RowIndex;
        // DataKeys is indexed by the row's position on the current page, and its first key value
        // is used as the MessageId; text that does not parse deletes MessageId=0.
        string Id = MessageList.DataKeys[index].Values[0].ToString();
        int deleteId;
        int.TryParse(Id, out deleteId);

        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();
        db.Open();
        db.Delete("Message", String.Format("MessageId={0}", deleteId));
        db.Close();

        // Rebinding after the delete makes the grid drop the removed row.
        Bind();

        Msg.Text = "反馈删除成功！";
        Msg.Visible = true;
        MsgUpdatePanel.Update();
    }

    protected void MessageList_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }

    protected void MessageList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
    }

    protected void Search_Click(object sender, EventArgs e)
    {
        IsSearch.Value = "1";
        Bind();
    }

    //每行数据绑定
    protected void MessageList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // DataItemIndex counts across all pages, so subtracting the earlier pages gives the
        // position on this page; e.g. page 2 of size 10 with DataItemIndex 23 gives 3. Rows that
        // carry no data item give a negative value and are skipped.
        int index = e.Row.DataItemIndex - MessageList.PageIndex * MessageList.PageSize;
        if (index < 0) { return; }

        string MenuId = ManageSiteInfo.GetMenuId();

        Button delbt = (Button)e.Row.FindControl("DelBt");
        Button editbt = (Button)e.Row.FindControl("EditBt");
        if (delbt != null)
        {
            // Delete needs the "_a" role. Edit stays enabled with either "_b" or "_c", the roles
            // that the detail panel checks separately.
            if (!ManagerLogin.ValidateRole(String.Format("4_{0}_a", MenuId)))
            {
                delbt.Enabled = false;
            }
            if (!ManagerLogin.ValidateRole(String.Format("4_{0}_b", MenuId)) && !ManagerLogin.ValidateRole(String.Format("4_{0}_c", MenuId)))
            {
                editbt.Enabled = false;
            }
        }
    }

    protected void MessageList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string commandName = e.CommandName;
        string commandArgument = e.CommandArgument.ToString();
        switch (commandName)
        {
            case "editMessage":
                {
                    string MenuId = ManageSiteInfo.GetMenuId();

                    // The audit and unaudit buttons need the "_c" role, and the answer Edit button
                    // needs "_b". Both are set either way, because the panel is reused across
                    // rows.
                    if (!ManagerLogin.ValidateRole(String.Format("4_{0}_c", MenuId)))
                    {
                        AuditingLinkButton.Enabled = false;
                        NoAuditingLinkButton.Enabled = false;
                    }
                    else
                    {
                        AuditingLinkButton.Enabled = true;
                        NoAuditingLinkButton.Enabled = true;
                    }

                    if (!ManagerLogin.ValidateRole(String.Format("4_{0}_b", MenuId)))
                    {
                        Edit.Enabled = false;
                    }
                    else
                    {
                        Edit.Enabled = true;
                    }

                    MessageEditPanel.CssClass = "";
                    // The id saved here is what Edit_Click, AuditingLinkButton_Click and
                    // NoAuditingLinkButton_Click later update.
                    EditId.Value = commandArgument;
                    int messageId;
                    int.TryParse(commandArgument, out messageId);
                    int menuId;
                    int.TryParse(MenuId, out menuId);
                    DbFactory df = new DbFactory();
                    IDb db = df.DriverDb();
                    db.Open();
                    DataRow MessageConfig = db.TopRow("MessageConfigId,FieldNum,Field0,Field1,Field2,Field3,Field4,Field5,Field6,Field7,Field8,Field9,Field10,Field11,Field12,Field13,Field14", "MessageConfig", String.Format("MenuId={0}", menuId), "");
                    DataRow Message = db.TopRow("MemberId,IsAuditing,IsAnswer,Title,AddIp,AddTime,MessageId,MessageContent,Answer,Field0,Field1,Field2,Field3,Field4,Field5,Field6,Field7,Field8,Field9,Field10,Field11,Field12,Field13,Field14", "Message", String.Format("MessageId={0}", messageId), "");
                    db.Close();

                    // The row values are cast to string, so Convert.ToBoolean parses text such as
                    // "True" or "False". Any other text throws a FormatException.
                    if (Convert.ToBoolean((string)Message["IsAuditing"]))
                    {
                        IsAuditingLabe.Text = "已审核";
                    }
                    else 
                    {
                        IsAuditingLabe.Text = "未审核";
                    }
                    if (Convert.ToBoolean((string)Message["IsAnswer"]))
                    {
                        IsAnswerLabe.Text = "已回复";
                    }
                    else
                    {
                        IsAnswerLabe.Text = "未回复";
                    }

                    string MemberId = (string)Message["MemberId"];
                    // A MemberId of "0" is shown as a guest with no link; any other id links to
                    // MemberEdit.aspx.
                    if (MemberId=="0")
                    {
                        MemberHyperLink.Text = "游客";
                    }
                    else
                    {
                        MemberHyperLink.Text = String.Format("会员 [ID:{0}]", MemberId);
                        MemberHyperLink.NavigateUrl = String.Format("MemberEdit.aspx?MemberId={0}", MemberId);
                    }


                    // FieldNum, taken from the menu's MessageConfig row, sets how many custom
                    // field rows are filled. It is also stored in a hidden field for the page.
                    int FieldNum = Convert.ToInt32((string)MessageConfig["FieldNum"]);
                    this.FieldNum.Value = FieldNum.ToString();
                    for (int i = 0; i < FieldNum; i++)
                    {
                        //获取显示字段的名称和值
                        string FieldName = (string)MessageConfig["Field" + i.ToString()];
                        string Field;
                        try
                        {
                            // A field column that the message row lacks falls back to "-".
                            Field = (string)Message["Field" + i.ToString()];
                        }
                        catch
                        {
                            Field = "-";
                        }
                        // The labels are looked up by name in the container of FieldName0 and
                        // Field0, e.g. i=3 finds FieldName3 and Field3.
                        Label FieldNameLabel = (Label)FieldName0.Parent.FindControl("FieldName" + i.ToString());
                        Label FieldLabel = (Label)Field0.Parent.FindControl("Field" + i.ToString());
                        // The labels are set only when both the name and the value are non-null.
                        if (!(FieldName == null | Field == null))
                        {
                            FieldNameLabel.Text = FieldName;
                            FieldLabel.Text = Field;
                        }
                    }

                    ShowMessageId.Text = (string)Message["MessageId"];
                    MessageTitle.Text = (string)Message["Title"];
                    MessageContent.Value = (string)Message["MessageContent"];
                    AddTime.Text = (string)Message["AddTime"];
                    AddIp.Text = (string)Message["AddIp"];
                    Answer.Value = (string)Message["Answer"];
                    break;
                }
        }
        // The save panel is refreshed after every command, including unrecognised ones.
        this.MessageSaveUpdatePanel.Update();
    }

    protected void Edit_Click(object sender, EventArgs e)
    {
        if (base.IsValid)//开启验证判断 如果验证成功继续执行
        {
            // Answering requires the "_b" role, even though the button's enabled state was already
            // set in the detail panel.
            if (!ManagerLogin.ValidateRole(String.Format("4_{0}_b", ManageSiteInfo.GetMenuId())))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
            DbFactory df = new DbFactory();
            IDb db = df.DriverDb();
            db.Open();

            // Each row gives the column name, the value as text, a SQL type name and a size entry.
            // Saving an answer also sets IsAnswer and IsAuditing to true.
            string[,] values = {
						 {"Answer",Answer.Value.ToString(),"NText","0"},
                         {"AnswerTime",DateTime.Now.ToString(),"DateTime","0"},
                         {"IsAnswer",true.ToString(),"Bit","0"},
                         {"IsAuditing",true.ToString(),"Bit","0"}
                    };

            int editId;
            // EditId comes from the last editMessage command; if it is empty, editId stays 0.
            int.TryParse(this.EditId.Value, out editId);
            db.Update("Message", values, String.Format("MessageId ={0}", editId));
            db.Close();
            Msg.Text = "反馈回复成功！同时被审核。";
            Msg.Visible = true;
            // Bind runs before both panels are refreshed, so the list shows the new answered
            // state.
            Bind();
            MsgUpdatePanel.Update();
            MessageListUpdatePanel.Update();
        }
    }

    protected void AuditingLinkButton_Click(object sender, EventArgs e)
    {
            DbFactory df = new DbFactory();
            IDb db = df.DriverDb();
            db.Open();

            string[,] values = {
						 {"IsAuditing",true.ToString(),"Bit","0"}
                    };
            int editId;
            int.TryParse(this.EditId.Value, out editId);
            // Marks the message in EditId as audited; an EditId that does not parse targets
            // MessageId 0.
            db.Update("Message", values, String.Format("MessageId ={0}", editId));
            db.Close();
            Msg.Text = "审核成功！";
            Msg.Visible = true;
            Bind();
            MsgUpdatePanel.Update();
            MessageListUpdatePanel.Update();
    }

    protected void NoAuditingLinkButton_Click(object sender, EventArgs e)
    {
            DbFactory df = new DbFactory();
            IDb db = df.DriverDb();
            db.Open();

            string[,] values = {
						 {"IsAuditing",false.ToString(),"Bit","0"}
                    };
            int editId;
            int.TryParse(this.EditId.Value, out editId);
            // Clears the audited flag on the message in EditId, in the same way the audit handler
            // sets it.
            db.Update("Message", values, String.Format("MessageId ={0}", editId));
            db.Close();
            Msg.Text = "取消审核成功！";
            Msg.Visible = true;
            Bind();
            MsgUpdatePanel.Update();
            MessageListUpdatePanel.Update();
    }

    protected void MessageListUpdatePanel_Init(object sender, EventArgs e)
    {
        string script = "fieldTrLabelShow();";
        // Registering on the panel's Init makes fieldTrLabelShow run as startup script when the
        // page renders. A second registration with the same key is ignored.
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "fieldTrLabelShow", script, true);
    }
    #endregion
}
