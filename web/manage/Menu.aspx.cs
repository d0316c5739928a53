/*
 * Manages the menu entries for the current site language from an ASP.NET admin page: a grid lists,
 * edits and deletes rows of the menu table, and a form adds new ones. Each write is gated by a
 * ManagerLogin role key: the _a suffix for add, _b for edit and _c for delete. These keys are
 * checked once to enable buttons and again inside the handlers. A menu row's Attributer code from
 * 0 to 5 ties it to companion rows in other tables keyed by MenuId, and add, edit and delete keep
 * those rows in step. After each change the grid is rebound from the database and the message and
 * master-page update panels are refreshed.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_Menu : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden at the start of every request, so a message only shows in the response of the
        // handler that sets it again.
        Msg.Visible = false;
        if (!IsPostBack)
        {
            Bind();
            AddBind();
        }
        // Runs on every request, outside the IsPostBack block, because list item attributes are
        // not kept in view state and would vanish after a postback.
        for (int index = 0; index < AttributerList.Items.Count; index++)
        {
            AttributerList.Items[index].Attributes.Add("onclick", "radioAttributer(this)");
        }
    }

    protected void Bind()
    {
        // Only disables the Add button here; Add_Click repeats the role check, so a request posted
        // without the button still gets refused.
        if (!ManagerLogin.ValidateRole("D_Menu.aspx_a"))
        {
            Add.Enabled = false;
        }
        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        // Loads only rows of the current site language, sorted by location, then OrderId, then
        // MenuId as a tiebreak. The connection is closed before binding, since the grid reads from
        // the filled DataTable.
        DataTable table = db.DataTable(
            "MenuId, MenuName, FileName, Attributer, Location, Href, Target, Encrypt, Show, AddTime,UpTime,OrderId",
            "menu",
            string.Format("SiteLanguage={0} ", ManageSiteInfo.SiteLanguage()),
            "Location ASC, OrderId ASC,MenuId ASC");
        db.Close();
        MenuList.DataSource = table;
        MenuList.DataBind();
        MenuHrefLanguage.Text = ManageSiteInfo.SiteLanguage();
    }

    /// <summary>
    /// The grid gets its data from Bind rather than a data source control, so each paging, edit or
    /// cancel step must rebind or the grid would render empty.
    /// </summary>
    protected void MenuList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        MenuList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void MenuList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        MenuList.EditIndex = -1;
        Bind();
    }

    protected void MenuList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        if (!ManagerLogin.ValidateRole("D_Menu.aspx_c"))
        {
            e.Cancel = true;
            return;
        }
        int rowIndex = e.RowIndex;
        // The first data key of the row is taken as the MenuId. It feeds both the companion-table
        // deletes and the final menu delete.
        string menuId = MenuList.DataKeys[rowIndex].Values[0].ToString();
        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        try
        {
            string attributer = ((HiddenField)MenuList.Rows[rowIndex].FindControl("AttributerHiddenField")).Value;
            string condition = string.Format("menuId={0}", menuId);
            // The row's Attributer code picks which companion tables lose their rows with this
            // MenuId. For example, code 3 clears ProductClass, Product and ProductConfig. Codes
            // outside 0 to 5 match no case, and only the menu row itself is deleted.
            switch (attributer)
            {
                case "0":
                    db.Delete("SinglePage", condition);
                    break;
                case "1":
                    db.Delete("ArticleClass", condition);
                    db.Delete("Article", condition);
                    break;
                case "2":
                    db.Delete("picClass", condition);
                    db.Delete("pic", condition);
                    break;
                case "3":
                    db.Delete("ProductClass", condition);
                    db.Delete("Product", condition);
                    db.Delete("ProductConfig", condition);
                    break;
                case "4":
                    db.Delete("Message", condition);
                    db.Delete("MessageConfig", condition);
                    break;
                case "5":
                    db.Delete("Job", condition);
                    db.Delete("Resume", condition);
                    db.Delete("JobConfig", condition);
                    break;
            }
            // Companion rows go first and the menu row last. If any earlier delete throws, the
            // menu row stays, and the finally block still closes the connection.
            db.Delete("Menu", string.Format("MenuId={0}", menuId));
        }
        finally
        {
            db.Close();
        }
        Bind();
        Msg.Text = "栏目删除成功！";
        Msg.Visible = true;
        MsgUpdatePanel.Update();
        // The master page's top menu panel is refreshed too, so navigation built from the menu
        // table reflects the change in the same partial postback.
        UpdatePanel topMenuUpdatePanel = (UpdatePanel)Page.Master.FindControl("TopMenuUpdatePanel");
        topMenuUpdatePanel.Update();
    }

    protected void MenuList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // Checking the role before EditIndex is set keeps the row in read mode for managers
        // without edit rights.
        if (!ManagerLogin.ValidateRole("D_Menu.aspx_b"))
        {
            e.Cancel = true;
            return;
        }
        MenuList.EditIndex = e.NewEditIndex;
        Bind();
    }

    protected void MenuList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        if (!ManagerLogin.ValidateRole("D_Menu.aspx_b"))
        {
            e.Cancel = true;
            return;
        }
        int rowIndex = e.RowIndex;
        GridViewRow row = MenuList.Rows[rowIndex];
        // The edit controls are read by cell position: 0 order, 1 name, 5 encrypt, 6 show, 8 href.
        // Moving grid columns in the markup means changing these indexes and those in RowDataBound
        // together.
        string orderId = ((TextBox)row.Cells[0].Controls[0]).Text.ToString();
        string menuName = ((TextBox)row.Cells[1].Controls[0]).Text.ToString();
        string fileName = ((TextBox)row.FindControl("FileName")).Text.ToString();
        string href = ((TextBox)row.Cells[8].Controls[0]).Text.ToString();
        // The checkbox state becomes the text "True" or "False" and is sent with the Bit type.
        string encrypt = ((CheckBox)row.Cells[5].Controls[0]).Checked.ToString();
        string show = ((CheckBox)row.Cells[6].Controls[0]).Checked.ToString();
        string target = ((DropDownList)row.FindControl("TargetList")).SelectedValue.ToString();
        string location = ((DropDownList)row.FindControl("LocationList")).SelectedValue.ToString();

        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        // Each row holds a column name, its value as text, a type name and a size string, in the
        // layout that IDb.Update and IDb.Insert take. Attributer, SiteLanguage and AddTime are not
        // rewritten here, so a row's type and language never change through editing.
        string[,] menuFields = new string[,]
        {
            { "MenuName", menuName, "NVarChar", "0" },
            { "FileName", fileName, "NVarChar", "32" },
            { "OrderId", orderId, "Int", "0" },
            { "Href", href, "NvarChar", "0" },
            { "Encrypt", encrypt, "Bit", "0" },
            { "Show", show, "Bit", "0" },
            { "Target", target, "Nvarchar", "32" },
            { "Location", location, "Nvarchar", "32" },
            { "UpTime", DateTime.Now.ToString(), "DateTime", "0" }
        };
        string menuId = MenuList.DataKeys[rowIndex].Values[0].ToString();
        string condition = string.Format("MenuId={0}", menuId);
        db.Update("menu", menuFields, condition);

        // The new name and file name are mirrored into the companion record. Codes 0 to 3 touch
        // only the top-level row (ParentId=0), and codes 4 and 5 touch the config row matched by
        // MenuId alone. SinglePage stores the name as Title, the class tables as ClassName, and
        // the config tables as MenuName.
        string attributer = ((HiddenField)row.FindControl("AttributerHiddenField")).Value;
        switch (attributer)
        {
            case "0":
                db.Update("singlePage", new string[,]
                {
                    { "Title", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" }
                }, string.Format("MenuId={0} AND ParentId=0", menuId));
                break;
            case "1":
                db.Update("articleClass", new string[,]
                {
                    { "ClassName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" }
                }, string.Format("MenuId={0} AND ParentId=0", menuId));
                break;
            case "2":
                db.Update("picClass", new string[,]
                {
                    { "ClassName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" }
                }, string.Format("MenuId={0} AND ParentId=0", menuId));
                break;
            case "3":
                db.Update("productClass", new string[,]
                {
                    { "ClassName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" }
                }, string.Format("MenuId={0} AND ParentId=0", menuId));
                break;
            case "4":
                db.Update("messageConfig", new string[,]
                {
                    { "MenuName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" }
                }, string.Format("MenuId={0}", menuId));
                break;
            case "5":
                db.Update("JobConfig", new string[,]
                {
                    { "MenuName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" }
                }, string.Format("MenuId={0}", menuId));
                break;
        }
        db.Close();
        Msg.Text = "栏目编辑成功！";
        Msg.Visible = true;
        // EditIndex is reset before Bind so the grid is redrawn in read mode, showing the saved
        // values.
        MenuList.EditIndex = -1;
        Bind();
        MsgUpdatePanel.Update();
        UpdatePanel topMenuUpdatePanel = (UpdatePanel)Page.Master.FindControl("TopMenuUpdatePanel");
        topMenuUpdatePanel.Update();
    }

    protected void MenuList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        DropDownList targetList = e.Row.FindControl("TargetList") as DropDownList;
        DropDownList locationList = e.Row.FindControl("LocationList") as DropDownList;
        // Only rows whose template contains TargetList enter this block, and LocationList is
        // expected in the same rows. Header rows and the like skip it.
        if (targetList != null)
        {
            MenuProvider provider = new MenuProvider();
            // The lists are bound before SelectedValue is set, because the stored key from the
            // hidden fields must match an item already in the list.
            targetList.DataSource = provider.Target;
            targetList.DataValueField = "key";
            targetList.DataTextField = "value";
            targetList.DataBind();
            locationList.DataSource = provider.Location;
            locationList.DataValueField = "key";
            locationList.DataTextField = "value";
            locationList.DataBind();
            targetList.SelectedValue = ((HiddenField)e.Row.FindControl("TargetHiddenField")).Value;
            locationList.SelectedValue = ((HiddenField)e.Row.FindControl("LocationHiddenField")).Value;
            string attributer = ((HiddenField)e.Row.FindControl("AttributerHiddenField")).Value;
            // Rows with Attributer "901" hide the Encrypt and Show checkboxes, and every other row
            // hides the Href text box in cell 8. Only one of the two edit paths is offered per
            // row.
            if (attributer == "901")
            {
                ((CheckBox)e.Row.Cells[5].Controls[0]).Visible = false;
                ((CheckBox)e.Row.Cells[6].Controls[0]).Visible = false;
            }
            else
            {
                ((TextBox)e.Row.Cells[8].Controls[0]).Visible = false;
            }
        }
        Button editButton = (Button)e.Row.FindControl("EditBt");
        Button deleteButton = (Button)e.Row.FindControl("DelBt");
        // Delete rights are checked independently of edit rights, but DelBt is only looked up
        // through the same non-null check on EditBt.
        if (editButton != null)
        {
            if (!ManagerLogin.ValidateRole("D_Menu.aspx_b"))
            {
                editButton.Enabled = false;
            }
            if (!ManagerLogin.ValidateRole("D_Menu.aspx_c"))
            {
                deleteButton.Enabled = false;
            }
        }
    }

    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        // Indexes DataKeys by EditIndex, so this validator only works while a row is in edit mode.
        // MenuId is excluded so a row keeping its own file name stays valid. Names are matched
        // across all languages, not just the current one.
        string menuId = MenuList.DataKeys[MenuList.EditIndex].Values[0].ToString();
        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        int count = db.Scalar("count(FileName)", "menu", string.Format("FileName='{0}' AND MenuId<>{1}", SqlText(args.Value.ToString()), menuId));
        db.Close();
        args.IsValid = count <= 0;
    }

    protected void Add_Click(object sender, EventArgs e)
    {
        if (!ManagerLogin.ValidateRole("D_Menu.aspx_a"))
        {
            return;
        }
        // Server-side validator results, including the duplicate file name check, stop the insert
        // here whatever the browser did.
        if (!IsValid)
        {
            return;
        }
        string menuName = MenuName.Text.ToString();
        string fileName = FileName.Text.ToString();
        string location = LocationList.SelectedItem.Value.ToString();
        string attributer = AttributerList.SelectedItem.Value.ToString();
        string href = Href.Text.ToString();
        string encrypt = Encrypt.SelectedItem.Value.ToString();
        string show = Show.SelectedItem.Value.ToString();
        string target = TargetList.SelectedItem.Value.ToString();
        string siteLanguage = ManageSiteInfo.SiteLanguage();

        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        // Encrypt and Show are sent with the int type using the radio button values, unlike the
        // Bit text that RowUpdating sends.
        string[,] menuFields = new string[,]
        {
            { "MenuName", menuName, "NVarChar", "0" },
            { "FileName", fileName, "NVarChar", "32" },
            { "Location", location, "int", "0" },
            { "Attributer", attributer, "int", "0" },
            { "Href", href, "NvarChar", "0" },
            { "Encrypt", encrypt, "int", "0" },
            { "Show", show, "int", "0" },
            { "Target", target, "Nvarchar", "32" },
            { "OrderId", OrderId.Text, "int", "0" },
            { "SiteLanguage", siteLanguage, "int", "0" }
        };
        db.Insert("menu", menuFields);
        // The new MenuId is found by looking the row up by its file name. This relies on file
        // names being unique in the menu table, which FileNameCustomValidator checks before the
        // insert.
        DataRow menuRow = db.TopRow("menuId", "menu", string.Format("FileName='{0}'", SqlText(fileName)), "");
        string menuId = menuRow[0].ToString();

        // Creates the companion record for the chosen code. Code 0 makes a SinglePage with empty
        // content, codes 1 to 3 make a top-level class row, and code 3 also adds a ProductConfig
        // row. Codes 4 and 5 add a config row, and other codes add nothing.
        switch (attributer)
        {
            case "0":
                db.Insert("SinglePage", new string[,]
                {
                    { "Title", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "0" },
                    { "MenuId", menuId, "int", "0" },
                    { "PageContent", "", "NVarChar", "0" },
                    { "SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0" }
                });
                break;
            case "1":
                db.Insert("ArticleClass", new string[,]
                {
                    { "ClassName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "0" },
                    { "MenuId", menuId, "int", "0" },
                    { "SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0" }
                });
                break;
            case "2":
                db.Insert("PicClass", new string[,]
                {
                    { "ClassName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" },
                    { "MenuId", menuId, "int", "0" },
                    { "SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0" }
                });
                break;
            case "3":
                db.Insert("ProductClass", new string[,]
                {
                    { "ClassName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" },
                    { "MenuId", menuId, "int", "0" },
                    { "SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0" }
                });
                db.Insert("ProductConfig", new string[,]
                {
                    { "MenuId", menuId, "int", "0" }
                });
                break;
            case "4":
                db.Insert("MessageConfig", new string[,]
                {
                    { "MenuName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" },
                    { "MenuId", menuId, "int", "0" },
                    { "SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0" }
                });
                break;
            case "5":
                db.Insert("jobConfig", new string[,]
                {
                    { "MenuName", menuName, "NVarChar", "0" },
                    { "FileName", fileName, "NVarChar", "32" },
                    { "MenuId", menuId, "int", "0" },
                    { "SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0" }
                });
                break;
        }
        db.Close();
        Msg.Text = "栏目添加成功！";
        Msg.Visible = true;
        // Clears location, type, name, href and file name. Order, encrypt, show and target keep
        // their values for the next entry.
        AttributerList.SelectedIndex = -1;
        LocationList.SelectedIndex = -1;
        MenuName.Text = "";
        Href.Text = "";
        FileName.Text = "";
        Bind();
        MsgUpdatePanel.Update();
        // The grid sits in its own update panel, so it must be refreshed explicitly after an add.
        // The delete and edit handlers, which are raised from inside the grid, do not do this.
        MenuListUpdatePanel.Update();
        UpdatePanel topMenuUpdatePanel = (UpdatePanel)Page.Master.FindControl("TopMenuUpdatePanel");
        topMenuUpdatePanel.Update();
    }

    /// <summary>
    /// Called only on the first load. After that the three add-form lists keep their items through
    /// view state.
    /// </summary>
    protected void AddBind()
    {
        MenuProvider provider = new MenuProvider();
        LocationList.DataSource = provider.Location;
        LocationList.DataValueField = "key";
        LocationList.DataTextField = "value";
        LocationList.DataBind();
        AttributerList.DataSource = provider.Attributer;
        AttributerList.DataValueField = "key";
        AttributerList.DataTextField = "value";
        AttributerList.DataBind();
        TargetList.DataSource = provider.Target;
        TargetList.DataValueField = "key";
        TargetList.DataTextField = "value";
        TargetList.DataBind();
        // Preselects the second target option as the default for new entries.
        TargetList.SelectedIndex = 1;
    }

    protected void FileNameCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        // Counts matching file names over the whole menu table, with no MenuId excluded. Any
        // existing match, in any language, makes the new name invalid.
        int count = db.Scalar("count(FileName)", "menu", string.Format("FileName='{0}'", SqlText(args.Value.ToString())));
        db.Close();
        args.IsValid = count <= 0;
    }

    protected void MenuAddUpdatePanel_Init(object sender, EventArgs e)
    {
        string script = "MenuAddHrefSet();";
        // Because the script is registered against the Page, it is emitted on full loads and on
        // async postbacks alike. The fixed key stops it being added twice in one response.
        ScriptManager.RegisterStartupScript(Page, typeof(Page), "MenuAddHrefSet", script, true);
    }

    /// <summary>
    /// Doubles each single quote so the value stays inside the quoted SQL literal it is formatted
    /// into. For example, a'b becomes a''b. Null comes back as null.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
