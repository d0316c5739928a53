/*
 * Manages the picture-and-text entries of the current menu: a searchable GridView lists PicList
 * rows, and a shared form adds or edits Pic rows. Bind makes sure the menu has a PicClass,
 * creating one named after the menu if needed. It then builds the class tree for two drop-downs
 * and loads the grid with either a menu filter or, after a search, a class subtree plus a keyword.
 * RowCommand fills the form and sets SaveType, and Save_Click branches on SaveType to insert or
 * update. The hidden IsSearch flag carries the search state across postbacks; saves reset it. Role
 * strings with the prefix 2 and a class id gate adding, editing and deleting.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class manage_Pic : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected Label SearchMenuName;
    protected DropDownList SearchClassList;
    protected TextBox SearchKey;
    protected HiddenField IsSearch;
    protected Button SearchBt;
    protected GridView PicList;
    protected UpdatePanel PicListUpdatePanel;
    protected Label MenuName;
    protected Literal SaveType;
    protected HiddenField EditId;
    protected DropDownList PicClassList;
    protected TextBox PicTitle;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected HyperLink PicSmallHyperLink;
    protected HtmlGenericControl PicSmallEditSpan;
    protected HiddenField PicSmall;
    protected CustomValidator PicSmallCustomValidator;
    protected HyperLink PicBigHyperLink;
    protected HtmlGenericControl PicBigEditSpan;
    protected HiddenField PicBig;
    protected CustomValidator PicBigCustomValidator;
    protected TextBox AddTime;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected CustomValidator CustomValidator1;
    protected TextBox PicShortContent;
    protected FredCK.FCKeditorV2.FCKeditor PicContent;
    protected Button Save;
    protected UpdatePanel PicSaveUpdatePanel;

    /// <summary>
    /// Msg is hidden on every request so a message shows only on the postback that set it.
    /// Everything is bound on the first load only.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.Visible = false;
        if (!IsPostBack)
        {
            Bind();
        }
    }

    protected void Bind()
    {
        string MenuId = PelsaVio.Web.ManageSiteInfo.GetMenuId();
        PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
        PelsaVio.Data.IDb DB = df.DriverDb();
        DB.Open();
        // The menu row supplies the name shown in both labels and the default name and file name
        // for a class created automatically.
        DataRow menuDataRow = DB.TopRow("MenuName,FileName,MenuId", "menu", string.Format("MenuId={0}", MenuId), "");
        // When the menu has no PicClass rows, one is inserted from the menu's own name and file
        // name, so the class drop-downs have at least one entry to choose.
        if (DB.Scalar("count(PicClassId)", "PicClass", string.Format("MenuId={0}", MenuId)) < 1)
        {
            string[,] column ={ { "ClassName", (string)menuDataRow["MenuName"], "NVarChar", "0" },
                                    { "FileName", (string)menuDataRow["FileName"], "NVarChar", "32" },
                                    { "MenuId", MenuId, "int", "0" },
                                    {"SiteLanguage", PelsaVio.Web.ManageSiteInfo.SiteLanguage(), "int", "0"} };
            DB.Insert("PicClass", column);
        }
        // allClassDt serves twice: PopulateTable builds the indented display table from it, and
        // ChildIdList uses it to expand a search class.
        DataTable allClassDt = DB.DataTable("ClassName,ParentId,PicClassId", "PicClass", string.Format("MenuId={0}", MenuId), "OrderId ASC");
        allClassDt.Columns.Add("ClassNameText");
        DataTable viewTable = allClassDt.Clone();
        PelsaVio.Web.Function.PopulateTable(allClassDt, viewTable, "ClassName", "PicClassId", "ParentId", 0, 0);

        PicClassList.DataSource = viewTable;
        PicClassList.DataTextField = "ClassNameText";
        PicClassList.DataValueField = "PicClassId";
        PicClassList.DataBind();

        // AddTime defaults to the server's current time as text, which CustomValidator1 later
        // parses back.
        AddTime.Text = System.DateTime.Now.ToString();

    
        string fileName = (string)menuDataRow["FileName"];
        string menuName = (string)menuDataRow["MenuName"];
        MenuName.Text = menuName;
        SearchMenuName.Text = menuName;

        string sqlWhere = "";
        if (IsSearch.Value == "1")//如果查询按钮按下
        {
            // The class currently selected in SearchClassList is expanded by ChildIdList over
            // allClassDt, and the result becomes the IN list for PicClassId.
            string searchClassId = SearchClassList.SelectedValue.ToString();
            string subClassId = PelsaVio.Web.Function.ChildIdList(allClassDt, "PicClassId", "ParentId", searchClassId, true);
            sqlWhere = string.Format("MenuId={0} AND PicClassId IN({1})", MenuId, subClassId);
            string searchKey = SearchKey.Text;

            if (!(searchKey == "" || searchKey == null))
            {
                // The keyword is matched as a substring of Title or PicContent, with single quotes
                // doubled, so it's becomes it''s inside the LIKE pattern.
                sqlWhere = string.Format("{0} AND (Title LIKE '%{1}%' OR PicContent LIKE '%{1}%')", sqlWhere, searchKey.Replace("'", "''"));
            }
        }
        else
        {
            sqlWhere = string.Format("MenuId={0}", MenuId);
        }

        // Rows come from PicList ordered by class, then OrderId, then the newest AddTime first.
        DataTable dt = DB.DataTable("ClassName,PicClassId,PicId,Title,PicPathSmall,PicPathBig,AddTime", "PicList", sqlWhere, "PicClassId ASC,OrderId ASC,AddTime DESC");
        DB.Close();
        PicList.DataSource = dt;
        PicList.DataBind();

        // The search selection is saved before rebinding because DataBind rebuilds the items and
        // loses it. It is restored only while a search is active; otherwise the list falls back to
        // its first entry.
        string searchClassValue = SearchClassList.SelectedValue;
        SearchClassList.DataSource = viewTable;
        SearchClassList.DataTextField = "ClassNameText";
        SearchClassList.DataValueField = "PicClassId";
        SearchClassList.DataBind();
        if (IsSearch.Value == "1")
        {
            SearchClassList.SelectedValue = searchClassValue;
        }
    }

    /// <summary>
    /// AddTime must parse with Convert.ToDateTime under the current culture; any exception marks it
    /// invalid.
    /// </summary>
    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        try
        {
            System.Convert.ToDateTime(AddTime.Text);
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
            // The addPic command sets SaveType to the add label. Any other text, including the
            // label set by editPic, takes the update branch.
            string saveType = SaveType.Text.Trim();
            string MenuId;
            if (saveType == "添加")
            {
                // Adding needs the role ending in _c for the class chosen in the form.
                if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("2_{0}_c", PicClassList.SelectedValue)))
                {
                    Msg.CssClass = "errorMsg";
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    MsgUpdatePanel.Update();
                    return;
                }
                // A null menu id logs the manager out before any insert is attempted.
                MenuId = PelsaVio.Web.ManageSiteInfo.GetMenuId();
                if (MenuId == null)
                {
                    PelsaVio.Web.ManagerLogin.Out();
                    return;
                }
                // The hidden fields hold the picture paths. Copying them into the hyperlinks shows
                // them, and the column list then reads the stored paths back from NavigateUrl.
                PicSmallHyperLink.NavigateUrl = PicSmall.Value;
                PicBigHyperLink.NavigateUrl = PicBig.Value;
                PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
                PelsaVio.Data.IDb DB = df.DriverDb();
                DB.Open();


                string[,] column ={ { "PicPathSmall", PicSmallHyperLink.NavigateUrl, "NvarChar", "0" },
                                        { "PicPathBig", PicBigHyperLink.NavigateUrl, "NVarChar", "0" },
                                        { "PicClassId", PicClassList.SelectedValue.ToString(), "int", "0" },
                                        { "Title", PicTitle.Text, "NVarChar", "0" },
                                        { "PicShortContent", PicShortContent.Text, "NVarChar", "0" },
                                        { "PicContent", PicContent.Value.ToString(), "NText", "0" },
                                        { "MenuId", MenuId, "int", "0" },
                                        { "AddTime",AddTime.Text, "DateTime", "0" } ,
                                        {"SiteLanguage", PelsaVio.Web.ManageSiteInfo.SiteLanguage(), "int", "0"} };
                DB.Insert("Pic", column);
                DB.Close();
                Msg.Text = "图文添加成功！";
                Msg.Visible = true;
                PicTitle.Text = "";
                PicShortContent.Text = "";
                PicContent.Value = "";
                // The paths are reset to the same placeholder that addPic uses; the edit branch
                // treats that placeholder as keeping the existing link.
                PicSmall.Value = "无";
                PicBig.Value = "无";
                AddTime.Text = System.DateTime.Now.ToString();

                // Clearing IsSearch makes the rebind list the whole menu, so the new entry is
                // visible.
                IsSearch.Value = "0";

                Bind();
            }
            else
            {
                // Editing needs the role ending in _a for the newly selected class. The check at
                // the stored row later requires it for the entry's current class too, so moving an
                // entry needs edit rights on both.
                if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("2_{0}_a", PicClassList.SelectedValue)))
                {
                    Msg.CssClass = "errorMsg";
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    MsgUpdatePanel.Update();
                    return;
                }
                // When a hidden path still holds the placeholder, the hyperlink keeps the URL that
                // editPic loaded into it and that it carries across the postback, so the stored
                // path stays the same.
                if (PicSmall.Value.Trim() != "无")
                {
                    PicSmallHyperLink.NavigateUrl = PicSmall.Value;
                }
                if (PicBig.Value.Trim() != "无")
                {
                    PicBigHyperLink.NavigateUrl = PicBig.Value;
                }
                PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
                PelsaVio.Data.IDb DB = df.DriverDb();
                DB.Open();
                // The selected class and time are captured because Bind rebinds PicClassList and
                // resets AddTime to now; both are restored after Bind so the form still shows the
                // edited values.
                string selectedClassId = PicClassList.SelectedValue;
                string selectedTime = AddTime.Text.ToString();
                string[,] column ={ { "PicPathSmall", PicSmallHyperLink.NavigateUrl, "NvarChar", "0" },
                                        { "PicPathBig", PicBigHyperLink.NavigateUrl, "NVarChar", "0" },
                                        { "Title", PicTitle.Text.ToString(), "NVarChar", "0" },
                                        { "PicShortContent", PicShortContent.Text.ToString(), "NVarChar", "0" },
                                        { "AddTime", selectedTime, "DateTime", "0" } ,
                                        {"PicClassId", PicClassList.SelectedValue.ToString(), "int","0"},
                                        {"PicContent",PicContent.Value, "NText","0"}};
                int editId;
                // TryParse leaves 0 when EditId is not a number, and editId is passed as the value
                // for @p0 in the lookup.
                int.TryParse(EditId.Value, out editId);
                DataRow editDr = DB.TopRow("PicClassId", "Pic", "PicId=@p0", "", editId);
                // If no Pic row matches, the second role check is skipped and the update still
                // runs with the parsed id.
                if (editDr != null && !PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("2_{0}_a", (string)editDr["PicClassId"])))
                {
                    // The connection is closed before this early return because the usual close
                    // comes after the update.
                    DB.Close();
                    Msg.CssClass = "errorMsg";
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    MsgUpdatePanel.Update();
                    return;
                }
                DB.Update("Pic", column, string.Format("PicId ={0}", editId));
                DB.Close();
                Msg.Text = "图文更新成功！";
                Msg.Visible = true;

                IsSearch.Value = "0";

                Bind();
                PicClassList.SelectedValue = selectedClassId;
                AddTime.Text = selectedTime;
            }

            // Both panels are refreshed after either branch. The permission refusals return
            // earlier and refresh only the message panel.
            MsgUpdatePanel.Update();
            PicListUpdatePanel.Update();
        }
    }

    protected void PicList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        PicList.PageIndex = e.NewPageIndex;
        Bind();
    }

    /// <summary>
    /// Left empty; the grid is never put into inline edit mode, because the editPic command and the
    /// shared form handle editing.
    /// </summary>
    protected void PicList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
    }

    protected void PicList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int delRow = e.RowIndex;
        // Values[0] of the data key is the PicId and Values[1] its PicClassId. Deleting needs the
        // role ending in _b for that class, otherwise the delete is cancelled.
        string delPicId = PicList.DataKeys[delRow].Values[0].ToString();
        if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("2_{0}_b", PicList.DataKeys[delRow].Values[1])))
        {
            e.Cancel = true;
            return;
        }

        PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
        PelsaVio.Data.IDb DB = df.DriverDb();
        DB.Open();
        DB.Delete("Pic", string.Format("PicId={0}", delPicId));
        DB.Close();

        Bind();

        Msg.Text = "图文删除成功！";
        Msg.Visible = true;
        MsgUpdatePanel.Update();
    }

    /// <summary>
    /// Empty, so the grid does not enter inline edit mode here; edits are made through the editPic
    /// command and the form.
    /// </summary>
    protected void PicList_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }

    protected void PicList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {

    }

    protected void Search_Click(object sender, EventArgs e)
    {
        // Setting IsSearch to 1 before binding switches Bind to the class and keyword filter. It
        // stays set across paging until a save clears it.
        IsSearch.Value = "1";
        Bind();
        //搜索按钮按下
    }
    protected void PicList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // The page offset is subtracted because DataKeys covers only the current page. For
        // example, item 15 with PageIndex 1 and PageSize 10 gives key 5, and header or footer rows
        // with DataItemIndex -1 return early.
        int rowIndex = e.Row.DataItemIndex - PicList.PageIndex * PicList.PageSize;
        if (rowIndex < 0)
            return;
        // Failing _b disables deleting and failing _a disables editing, matching the checks in
        // RowDeleting and Save_Click.
        string classId = PicList.DataKeys[rowIndex].Values[1].ToString();
        Button delBt = (Button)e.Row.FindControl("DelBt");
        Button editBt = (Button)e.Row.FindControl("EditBt");

        if (delBt != null)
        {
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("2_{0}_b", classId)))
            {
                delBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("2_{0}_a", classId)))
            {
                editBt.Enabled = false;
            }
        }
    }
    /// <summary>
    /// Prepares the shared form. addPic clears it, hides the existing-picture links and enables the
    /// picture validators. editPic loads the row named by the command argument and disables those
    /// validators so the existing pictures can be kept.
    /// </summary>
    protected void PicList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string commandName = e.CommandName;
        string commandArg = e.CommandArgument.ToString();
        switch (commandName)
        {
            case "addPic":
                SaveType.Text = "添加";
                Save.Text = "添加图文";
                PicTitle.Text = "";
                PicShortContent.Text = "";
                PicContent.Value = "";
                PicSmall.Value = "无";
                PicBig.Value = "无";

                PicSmallEditSpan.Visible = false;
                PicBigEditSpan.Visible = false;
                PicSmallHyperLink.Visible = false;
                PicBigHyperLink.Visible = false;
                PicSmallCustomValidator.Enabled = true;
                PicBigCustomValidator.Enabled = true;
                break;
            case "editPic":
                SaveType.Text = "编辑";
                Save.Text = "编辑图文";

                PicSmallEditSpan.Visible = true;
                PicBigEditSpan.Visible = true;
                PicSmallHyperLink.Visible = true;
                PicBigHyperLink.Visible = true;
                PicSmallCustomValidator.Enabled = false;
                PicBigCustomValidator.Enabled = false;

                // EditId keeps the PicId across postbacks for the update branch of Save_Click.
                EditId.Value = commandArg;

                PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
                PelsaVio.Data.IDb DB = df.DriverDb();
                DB.Open();
                int picId;
                // The filter uses the parsed integer, so an argument that is not a number looks up
                // PicId 0.
                int.TryParse(commandArg, out picId);
                DataRow picDr = DB.TopRow("Title,PicClassId,PicId,PicContent,PicShortContent,PicPathSmall,PicPathBig,AddTime", "Pic", string.Format("PicId={0}", picId), "");
                DB.Close();

                // The casts require the data layer to return these columns as strings, AddTime and
                // PicClassId included.
                PicTitle.Text = (string)picDr["Title"];
                PicShortContent.Text = (string)picDr["PicShortContent"];
                PicContent.Value = (string)picDr["PicContent"];
                AddTime.Text = (string)picDr["AddTime"];
                PicClassList.SelectedValue = (string)picDr["PicClassId"];
                PicBigHyperLink.NavigateUrl = (string)picDr["PicPathBig"];
                PicSmallHyperLink.NavigateUrl = (string)picDr["PicPathSmall"];

                // The hidden fields mirror the stored paths, so saving without choosing new
                // pictures writes the same paths back.
                PicSmall.Value = (string)picDr["PicPathSmall"];
                PicBig.Value = (string)picDr["PicPathBig"];
                break;
            default:
                break;
        }
        // The form panel is refreshed after every command, including ones that match no case.
        PicSaveUpdatePanel.Update();
    }
}
