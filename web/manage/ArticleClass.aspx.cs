/*
 * Lets a manager list, add, edit and delete the article categories of the current menu, shown as a
 * tree in a GridView and a parent drop-down. Bind reads the menu's ArticleClass rows, builds a
 * display table with an extra ClassNameText column and binds both controls to it. Every row
 * handler writes to the database and then calls Bind again, so the grid and the list show the
 * change. Each write is gated by a role string built from the prefix 1, a class id and a letter,
 * and the same checks disable grid buttons while rows bind. Two server validators keep FileName
 * unique across the whole ArticleClass table.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Implementing IRequiresSessionState gives the page read-write session state during the request.
/// </summary>
public class manage_ArticleClass : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected Panel TitlePanel;
    protected Button OkBt;
    protected Button CancelBt;
    protected Panel MpePanel;
    protected GridView ArticleClassList;
    protected UpdatePanel ArticleClassListUpdatePanel;
    protected DropDownList ClassList;
    protected TextBox OrderId;
    protected RequiredFieldValidator RequiredFieldValidator4;
    protected RegularExpressionValidator RegularExpressionValidator2;
    protected TextBox ClassName;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected TextBox FileName;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected RegularExpressionValidator RegularExpressionValidator1;
    protected CustomValidator CustomValidator1;
    protected Button AddClass;
    protected UpdatePanel AddArticleClassUpdatePanel;

    /// <summary>
    /// Msg is put back to the normal style and hidden on every request, so a message set by one
    /// handler shows only on that postback. Binding runs only on the first load because every
    /// handler that changes data rebinds itself.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.CssClass = "msg";
        Msg.Visible = false;
        if (!IsPostBack)
        {
            Bind();
        }
    }

    protected void Bind()
    {
        // A null menu id logs the manager out through Out and skips binding entirely.
        string MenuId = PelsaVio.Web.ManageSiteInfo.GetMenuId();
        if (MenuId == null)
        {
            PelsaVio.Web.ManagerLogin.Out();
            return;
        }
        PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
        PelsaVio.Data.IDb DB = df.DriverDb();
        DB.Open();
        string sqlWhere = string.Format("MenuId={0}", MenuId);
        DataTable dt = DB.DataTable("OrderId,ClassName,FileName,ParentId,ArticleClassId", "ArticleClass", sqlWhere, "OrderId ASC");

        DB.Close();
        // The column is added before Clone so the empty viewTable copies it. PopulateTable then
        // fills viewTable from dt using ArticleClassId and ParentId with the arguments 0, 0, and
        // both the grid and the drop-down bind to that result.
        dt.Columns.Add("ClassNameText");
        DataTable viewTable = dt.Clone();
        PelsaVio.Web.Function.PopulateTable(dt, viewTable, "ClassName", "ArticleClassId", "ParentId", 0, 0);
        ArticleClassList.DataSource = viewTable;
        ArticleClassList.DataBind();

        // ClassList is the parent picker for AddClass, so its selected value is an ArticleClassId.
        ClassList.DataSource = viewTable;
        ClassList.DataTextField = "ClassNameText";
        ClassList.DataValueField = "ArticleClassId";
        ClassList.DataBind();
    }

    /// <summary>
    /// The grid keeps no data source between postbacks, so each paging, edit or cancel step sets
    /// its index and then calls Bind again.
    /// </summary>
    protected void ArticleClassList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        ArticleClassList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void ArticleClassList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        // An EditIndex of -1 takes the grid out of edit mode.
        ArticleClassList.EditIndex = -1;
        Bind();
    }

    protected void ArticleClassList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int delRow = e.RowIndex;
        // Values[0] of the row's data key is used as the ArticleClassId here and in the update and
        // validators. Deleting needs the role ending in _e for that class; without it the grid's
        // delete is cancelled and nothing is touched.
        string classId = ArticleClassList.DataKeys[delRow].Values[0].ToString();
        if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("1_{0}_e", classId)))
        {
            e.Cancel = true;
            return;
        }

        PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
        PelsaVio.Data.IDb DB = df.DriverDb();
        DB.Open();
        //删除分类及其子分类和其中的文章
        DataTable classDt = DB.DataTable("ArticleClassId,ParentId", "articleClass", string.Format("menuId={0}", PelsaVio.Web.ManageSiteInfo.GetMenuId()), "");
        string delClassId = PelsaVio.Web.Function.ChildIdList(classDt, "ArticleClassId", "ParentId", classId, true);
        DB.Delete("articleClass", string.Format("ArticleClassId IN({0})", delClassId));
        DB.Delete("article", string.Format("ArticleClassId IN({0})", delClassId));
        DB.Close();

        Bind();
        Msg.Text = "分类删除成功！";
        Msg.Visible = true;
        // The add-form panel is refreshed as well because its parent drop-down was rebound and
        // must no longer offer the deleted classes.
        MsgUpdatePanel.Update();
        AddArticleClassUpdatePanel.Update();
    }

    protected void ArticleClassList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        ArticleClassList.EditIndex = e.NewEditIndex;
        Bind();
    }

    protected void ArticleClassList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // Editing needs the role ending in _d for the class being edited. On failure the update is
        // cancelled and the row stays in edit mode.
        if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("1_{0}_d", ArticleClassList.DataKeys[e.RowIndex].Values[0])))
        {
            e.Cancel = true;
            return;
        }
        //验证
        if (IsValid)
        {
            int newRow = e.RowIndex;
            // The order id comes from the first control in cell 1, while name and file name come
            // from controls found by their ids inside the edited row.
            string newOrderId = ((TextBox)ArticleClassList.Rows[newRow].Cells[1].Controls[0]).Text.ToString();
            string newClassName = ((TextBox)ArticleClassList.Rows[newRow].FindControl("ClassName")).Text.ToString();
            string newFileName = ((TextBox)ArticleClassList.Rows[newRow].FindControl("FileName")).Text.ToString();

            PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
            PelsaVio.Data.IDb DB = df.DriverDb();
            DB.Open();
            try
            {
                // Each entry holds the column name, the value, the database type and a fourth
                // field that is 32 for FileName and 0 for the others. Update builds the change
                // from these rows.
                string[,] column ={ { "ClassName", newClassName, "NVarChar", "0" },
                                        { "FileName", newFileName, "NVarChar", "32" },
                                        { "OrderId", newOrderId, "int","0"}};
                string oldClassId = ArticleClassList.DataKeys[newRow].Values[0].ToString();
                string updateWhere = string.Format("ArticleClassId={0}", oldClassId);
                DB.Update("ArticleClass", column, updateWhere);
            }
            finally
            {
                // The finally block closes the connection even if Update throws; the exception
                // still propagates, so the success message is not shown.
                DB.Close();
            }
            Msg.Text = "分类编辑成功！";
            Msg.Visible = true;
        }

        // Edit mode is left and the grid rebound whether or not validation passed, so invalid
        // input is dropped instead of staying in the editor.
        ArticleClassList.EditIndex = -1;
        Bind();
        MsgUpdatePanel.Update();
        AddArticleClassUpdatePanel.Update();
    }
    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {

        //FileName项目唯一性检测

        PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
        PelsaVio.Data.IDb DB = df.DriverDb();
        DB.Open();
        // Counts rows with this FileName in every menu, doubling single quotes for the SQL
        // literal. For example, entering a file name that any class already uses gives a count of
        // 1 and marks the add form invalid.
        int i = DB.Scalar("count(FileName)", "ArticleClass", string.Format("FileName='{0}'", args.Value.ToString().Replace("'", "''")));
        DB.Close();
        if (i > 0)
        {
            args.IsValid = false;//不合法
            return;
        }
        args.IsValid = true;//合法

    }
    /// <summary>
    /// A row whose hidden ParentId is "0" loses its edit and delete buttons. Header and footer rows
    /// have no such field, so parentId stays empty and they are skipped.
    /// </summary>
    protected void ArticleClassList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        //初始隐藏一级分类的编辑和删除按钮
        HiddenField parentIdHf = (HiddenField)e.Row.FindControl("ParentIdHiddenField");
        string parentId = "";
        if (parentIdHf != null)
        {
            parentId = parentIdHf.Value.ToString();
        }
        if (parentId == "0")
        {
            ((Button)e.Row.FindControl("DelBt")).Visible = false;
            ((Button)e.Row.FindControl("EditBt")).Visible = false;
        }

        // DataItemIndex counts across all pages while DataKeys holds only the current page, so the
        // page offset is subtracted. For example, item 23 with PageIndex 2 and PageSize 10 gives
        // key 3. Header and footer rows have DataItemIndex -1, which gives a negative value and an
        // early return.
        int rowIndex = e.Row.DataItemIndex - ArticleClassList.PageIndex * ArticleClassList.PageSize;
        if (rowIndex < 0)
            return;
        string classId = ArticleClassList.DataKeys[rowIndex].Values[0].ToString();
        Button editBt = (Button)e.Row.FindControl("EditBt");
        Button delBt = (Button)e.Row.FindControl("DelBt");

        // The buttons are changed only when the row has a delete button. Failing _d disables
        // editing and failing _e disables deleting, matching the checks in RowUpdating and
        // RowDeleting.
        if (delBt != null)
        {
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("1_{0}_d", classId)))
            {
                editBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("1_{0}_e", classId)))
            {
                delBt.Enabled = false;
            }
        }
    }
    /// <summary>
    /// Adds a class under the entry selected in ClassList. The role ending in _f is checked against
    /// that parent id, and a refusal shows an error-styled message without touching the database.
    /// </summary>
    protected void AddClass_Click(object sender, EventArgs e)
    {
        if (IsValid)
        {
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("1_{0}_f", ClassList.SelectedValue)))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
            PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
            PelsaVio.Data.IDb DB = df.DriverDb();
            DB.Open();
            // ParentId is the drop-down's ArticleClassId, and MenuId and SiteLanguage come from
            // the site helpers, so the new class joins the menu that Bind lists.
            string[,] column ={ { "ParentId", ClassList.SelectedValue.ToString(), "int", "0" },
                                    { "ClassName", ClassName.Text, "NVarChar", "0" },
                                    { "FileName", FileName.Text, "NVarChar", "32" },
                                    { "MenuId", PelsaVio.Web.ManageSiteInfo.GetMenuId(), "int", "0" },
                                    {"OrderId",OrderId.Text, "int","0"},
                                    {"SiteLanguage", PelsaVio.Web.ManageSiteInfo.SiteLanguage(), "int", "0"}};
            DB.Insert("ArticleClass", column);
            DB.Close();

            Msg.Text = "分类添加成功！";
            Msg.Visible = true;
            // The form is cleared and OrderId set back to 0 before rebinding, so the new class
            // shows up in both the grid and the parent list.
            ClassName.Text = "";
            FileName.Text = "";
            OrderId.Text = "0";
            Bind();

            MsgUpdatePanel.Update();
            ArticleClassListUpdatePanel.Update();
        }

    }
    protected void ArticleClassListCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        // EditIndex is the row being edited, and its key is used to leave that class out of the
        // count. Keeping the same FileName while editing therefore passes, but any other class
        // using it fails.
        string currentArticleClassId = ArticleClassList.DataKeys[ArticleClassList.EditIndex].Values[0].ToString();
        ////FileName项目唯一性检测

        PelsaVio.Data.DbFactory df = new PelsaVio.Data.DbFactory();
        PelsaVio.Data.IDb DB = df.DriverDb();
        DB.Open();
        int i = DB.Scalar("count(FileName)", "ArticleClass", string.Format("FileName='{0}' AND ArticleClassId<>{1}", args.Value.ToString().Replace("'", "''"), currentArticleClassId));
        DB.Close();
        if (i > 0)
        {
            args.IsValid = false;//不合法
            return;
        }
        args.IsValid = true;//合法
    }
}
