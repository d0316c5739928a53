/*
 * Manages the product categories of the current menu: it lists them in tree order in a grid and a
 * parent dropdown, adds them, edits them inline and deletes them. Bind reads the menu's rows and
 * copies them in tree order into a cloned table, with an indented name column used by the
 * dropdown. Rights are checked per category with keys "3_{id}_{letter}": d guards editing, e
 * guards deleting, and f guards adding under the selected parent. Deleting removes a category
 * together with its descendants and their products. Two validators reject a file name already in
 * use, one for adding and one for inline edits.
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
using PelsaVio.Web;

public partial class manage_ProductClass : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Msg is reset on every request, so a message shows only on the postback that sets it.
        Msg.CssClass = "msg";
        Msg.Visible = false;
        if (!IsPostBack)
        {
            Bind();
        }
    }

    protected void Bind()
    {
        string menuId = ManageSiteInfo.GetMenuId();
        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();
        string myWhere = String.Format("MenuId={0}", menuId);
        // Only categories of the current menu are read, in OrderId order.
        DataTable myDataTable = myDb.DataTable("OrderId,ClassName,FileName,ParentId,ProductClassId", "ProductClass", myWhere, "OrderId ASC");
        myDb.Close();

        // The column is added before Clone so the clone has it too. Clone copies the schema but
        // not the rows, and PopulateTable fills ClassNameText for the dropdown.
        myDataTable.Columns.Add("ClassNameText");
        DataTable TreeDataTable = myDataTable.Clone();
        // Rows are copied in tree order, starting from the categories whose ParentId is 0.
        Function.PopulateTable(myDataTable, TreeDataTable, "ClassName", "ProductClassId", "ParentId", 0, 0);

        ProductClassList.DataSource = TreeDataTable;
        ProductClassList.DataBind();

        ClassList.DataSource = TreeDataTable;
        ClassList.DataTextField = "ClassNameText";
        ClassList.DataValueField = "ProductClassId";
        ClassList.DataBind();
    }

    protected void ProductClassList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        ProductClassList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void ProductClassList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        ProductClassList.EditIndex = -1;
        Bind();
    }



    protected void ProductClassList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int index = e.RowIndex;
        string productClassId = ProductClassList.DataKeys[index].Values[0].ToString();
        // The delete right "e" is checked for this category before anything is touched.
        if (!ManagerLogin.ValidateRole(String.Format("3_{0}_e", productClassId)))
        {
            e.Cancel = true;
            return;
        }

        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();
        // All id and parent pairs of the menu are loaded so ChildIdList can walk the hierarchy
        // below the deleted category. Its result is used inside IN(...).
        DataTable myTable = myDb.DataTable("ProductClassId,ParentId", "ProductClass", String.Format("menuId={0}",ManageSiteInfo.GetMenuId()), "");
        string idValue = Function.ChildIdList(myTable, "ProductClassId", "ParentId", productClassId, true);
        // The categories are deleted first, then every product in any of them.
        myDb.Delete("ProductClass", String.Format("ProductClassId IN({0})", idValue));
        myDb.Delete("Product", String.Format("ProductClassId IN({0})", idValue));
        myDb.Close();
        Bind();
        Msg.Text = "分类删除成功！";
        Msg.Visible = true;
        MsgUpdatePanel.Update();
        AddProductClassUpdatePanel.Update();
    }

    protected void ProductClassList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        ProductClassList.EditIndex = e.NewEditIndex;
        Bind();
    }

    protected void ProductClassList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // The edit right "d" is checked for this row before validation.
        if (!ManagerLogin.ValidateRole(String.Format("3_{0}_d", ProductClassList.DataKeys[e.RowIndex].Values[0])))
        {
            e.Cancel = true;
            return;
        }
        if (IsValid)
        {

            int index = e.RowIndex;
            string orderId = ((TextBox)ProductClassList.Rows[index].Cells[1].Controls[0]).Text.ToString();
            string className = ((TextBox)ProductClassList.Rows[index].FindControl("ClassName")).Text.ToString();
            string fileName = ((TextBox)ProductClassList.Rows[index].FindControl("FileName")).Text.ToString();

            DbFactory myDbFactory = new DbFactory();
            IDb myDb = myDbFactory.DriverDb();
            myDb.Open();
            // The finally block closes the connection even if Update throws.
            try
            {


                string[,] myArray ={ 
                                         {"ClassName", className,"NVarChar","0"},
                                         {"FileName", fileName,"NVarChar","32"},
                                         {"OrderId", orderId,"int","0"}
                                     };
                string productClassId = ProductClassList.DataKeys[index].Values[0].ToString();
                string myWhere = String.Format("ProductClassId={0}", productClassId);
                myDb.Update("ProductClass", myArray, myWhere);
            }
            finally
            {
                myDb.Close();
            }
            Msg.Text = "分类编辑成功！";
            Msg.Visible = true;
        }

        // Edit mode ends whether or not validation passed.
        ProductClassList.EditIndex = -1;
        Bind();
        MsgUpdatePanel.Update();
        AddProductClassUpdatePanel.Update();
    }

    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {

        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();
        // File names are compared across all ProductClass rows, not only this menu's, with single
        // quotes doubled for the SQL literal.
        int count = myDb.Scalar("count(FileName)", "ProductClass", string.Format("FileName='{0}'", args.Value.ToString().Replace("'", "''")));
        myDb.Close();
        if (count > 0)
        {
            args.IsValid = false;
        }
        else
        {
            args.IsValid = true;
        }
    }

    protected void ProductClassList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Rows without the hidden field, such as the header, leave parentId empty. Rows with
        // parent "0" hide both buttons.
        HiddenField parentIdHiddenField = (HiddenField)e.Row.FindControl("ParentIdHiddenField");
        string parentId = "";
        if (parentIdHiddenField != null)
        {
            parentId = parentIdHiddenField.Value.ToString();
        }
        if (parentId == "0")
        {
            ((Button)e.Row.FindControl("DelBt")).Visible = false;
            ((Button)e.Row.FindControl("EditBt")).Visible = false;
        }


        // DataItemIndex counts across all pages, so subtracting the page offset gives an index
        // into this page's DataKeys. With PageSize 10 on page index 2, item 23 maps to 3. The
        // header has DataItemIndex -1 and returns here.
        int index = e.Row.DataItemIndex - ProductClassList.PageIndex * ProductClassList.PageSize;
        if (index < 0)
            return;

        string classId = ProductClassList.DataKeys[index].Values[0].ToString();

        Button EditBt = (Button)e.Row.FindControl("EditBt");
        Button DelBt = (Button)e.Row.FindControl("DelBt");
        if (DelBt != null)
        {

            //管理权限限制
            if (!ManagerLogin.ValidateRole(String.Format("3_{0}_d", classId)))
            {
                // Without the "d" right the row cannot be edited, and without the "e" right below
                // it cannot be deleted. The update and delete handlers check both keys again.
                EditBt.Enabled = false;
            }

            if (!ManagerLogin.ValidateRole(String.Format("3_{0}_e", classId)))
            {
                DelBt.Enabled = false;
            }
        }
    }

    /// <summary>
    /// 增加新分类
    /// </summary>
    protected void AddClass_Click(object sender, EventArgs e)
    {
        if (IsValid)
        {
            // The add right "f" is checked on the category chosen as the new parent.
            string classId = ClassList.SelectedValue;
            if (!ManagerLogin.ValidateRole(String.Format("3_{0}_f", classId)))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }

            DbFactory myDbFactory = new DbFactory();
            IDb myDb = myDbFactory.DriverDb();
            myDb.Open();
            // MenuId and SiteLanguage tie the new category to the current menu and language, which
            // is how Bind finds it again.
            string[,] myArray ={ 
                                     {"ParentId", ClassList.SelectedValue.ToString(),"int","0"},
                                     {"ClassName", ClassName.Text,"NVarChar","0"},
                                     {"FileName", FileName.Text,"NVarChar","32"},
                                     {"OrderId", OrderId.Text,"int","0"},
                                     {"MenuId", ManageSiteInfo.GetMenuId(),"int","0"},
                                     {"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}
                                 };
            myDb.Insert("ProductClass", myArray);
            myDb.Close();
            Msg.Text = "分类添加成功！";
            Msg.Visible = true;
            ClassName.Text = "";
            FileName.Text = "";
            Bind();
            MsgUpdatePanel.Update();
            ProductClassListUpdatePanel.Update();
        }
    }

    protected void ProductClassListCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        // The row in edit mode supplies the id that is excluded with <>, so keeping its own file
        // name still passes.
        int index = ProductClassList.EditIndex;
        string productClassId = ProductClassList.DataKeys[index].Values[0].ToString();


        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();
        int count = myDb.Scalar("count(FileName)", "ProductClass", string.Format("FileName='{0}' AND ProductClassId<>{1}", args.Value.ToString().Replace("'", "''"), productClassId));
        myDb.Close();

        if (count > 0)
        {
            args.IsValid = false;
        }
        else
        {
            args.IsValid = true;
        }
    }
}
