/*
 * Drives a back-office product list page for one menu. Bind loads the menu's product classes, its
 * products and its attribute configuration, then fills the grid, the two class drop-downs and the
 * attribute labels; the paging, delete and save handlers call it again to refresh. Grid row
 * commands switch the shared form between add and edit mode through SaveType, EditId and the
 * picture controls, and Save_Click reads those same controls back to choose between insert and
 * update. Permission checks build role strings from a prefix, a product class id and a suffix: a
 * for edit, b for delete, c for add. The hidden fields IsSearch and AttributeNum carry the search
 * state and the attribute count across postbacks.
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

public partial class manage_ProductList : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hiding the message at the start of each request means it stays visible only for the
        // request whose handler shows it again.
        Msg.Visible = false;
       
        // On postbacks the handlers that change data call Bind themselves, so binding here only on
        // first load avoids a second query and keeps the user's form input in view state.
        if (!IsPostBack)
        {
            Bind();            
        }
    }
    /// <summary>
    /// Reads the menu id and logs the manager out if it is missing. With one open connection it
    /// then loads this menu's classes, the products matching either the search filter or just the
    /// menu, and the menu's ProductConfig row. The config row decides how many attribute labels get
    /// their names.
    /// </summary>
    protected void Bind()
    {
        string menuId = PelsaVio.Web.ManageSiteInfo.GetMenuId();
        string menuName = PelsaVio.Web.ManageSiteInfo.GetMenuName();

        // Without a menu id nothing can be scoped, so the session is ended and no control is
        // bound.
        if (menuId == null)
        {
            ManagerLogin.Out();
            return;
        }

        SearchMenuName.Text = menuName;
        MenuName.Text = menuName;
        //取出分类	
        DbFactory dbf = new DbFactory();
        IDb db = dbf.DriverDb();
        db.Open();
      
        // dtTemp holds every class of this menu in OrderId order. It is used twice below: to
        // expand the searched class through ChildIdList, and, with an extra column, to build the
        // ClassNameText list for both drop-downs.
        DataTable dtTemp = db.DataTable("OrderId,ClassName,FileName,ParentId,ProductClassId", "ProductClass", string.Format("MenuId={0}", menuId), "OrderId ASC");
        string strWhere;
        // IsSearch is a hidden field that Search_Click sets to 1 and a successful save resets to
        // 0, so paging and deleting keep the last search filter until a save clears it.
        if (IsSearch.Value == "1")
        {
            string searchClassId = SearchClassList.SelectedValue.ToString();
            // The result goes straight inside IN(...), so it must come back as a comma separated
            // list of class ids.
            string idList = Function.ChildIdList(dtTemp, "ProductClassId", "ParentId", searchClassId, true);

            strWhere = string.Format("MenuId={0} AND ProductClassId IN({1})", menuId, idList);

            string key=SearchKey.Text;
            // The keyword filter is added only when the search box is non-empty. Single quotes are
            // doubled so the key stays one string literal, e.g. it's becomes it''s. A key of ab
            // gives ProductName LIKE '%ab%', with the same pattern on the number and both content
            // columns.
            if (!(key == "" | key==null))
            {
                strWhere=string.Format("{0} AND ( ProductName LIKE '%{1}%' OR  ProductName LIKE '%{1}%' OR  ProductNumber LIKE '%{1}%' OR  ProductShortContent LIKE '%{1}%' OR  ProductContent LIKE '%{1}%')", strWhere, key.Replace("'", "''"));
            }
        }
        else
        {
            // Outside a search, every product of the menu is listed.
            strWhere = string.Format("MenuId={0}", menuId);

        }

        // Rows are ordered by class, then OrderId, then newest AddTime first. The row handlers
        // read DataKeys Values[0] as the product id and Values[1] as the class id.
        DataTable dt = db.DataTable("ProductClassId,ClassName,ProductId,ProductName,PicPathSmall,PicPathBig,AddTime", "ProductList", strWhere, "ProductClassId ASC,OrderId ASC,AddTime DESC");
        ProductList.DataSource = dt;
        ProductList.DataBind();

        //添加分类代码
        dtTemp.Columns.Add("ClassNameText");
        // Clone copies only the schema, including the new ClassNameText column, and leaves
        // dtResult empty for PopulateTable to fill from dtTemp.
        DataTable dtResult = dtTemp.Clone();        
        Function.PopulateTable(dtTemp, dtResult, "ClassName", "ProductClassId", "ParentId", 0, 0);
        // The search list is bound only on first load so its selected class survives postbacks.
        // ProductClassList below is rebound on every call, which resets its selection, so the
        // update path restores that selection after calling Bind.
        if (!IsPostBack)
        {
            SearchClassList.DataSource = dtResult;
            SearchClassList.DataTextField = "ClassNameText";
            SearchClassList.DataValueField = "ProductClassId";
            SearchClassList.DataBind();               
        }

        ProductClassList.DataSource = dtResult;
        ProductClassList.DataTextField = "ClassNameText";
        ProductClassList.DataValueField = "ProductClassId";
        ProductClassList.DataBind();

        //取属性
        DataRow dr = db.TopRow("ProductConfigId,AttributeNum,Attribute0,Attribute1,Attribute2,Attribute3,Attribute4,Attribute5,Attribute6,Attribute7,Attribute8,Attribute9,Attribute10,Attribute11,Attribute12,Attribute13,Attribute14", "ProductConfig", string.Format("MenuId={0}", menuId), "");
       
        db.Close();

        // AttributeNum is read through a string cast and parsed. Through the hidden field it also
        // bounds the attribute loops in Save_Click, the attribute validator and the editProduct
        // command.
        int attributeNumInt = Convert.ToInt32((string)dr["AttributeNum"]);
        AttributeNum.Value = attributeNumInt.ToString();
        for (int i = 0; i < attributeNumInt; i++)
        {
            string attributeTemp = (string)dr["Attribute"+i.ToString()];
            string attributeNameTemp="AttributeName" + i.ToString();
            // Labels are found by name under AttributeName0's parent. A count of 3 names
            // AttributeName0, 1 and 2 from config columns Attribute0 to Attribute2, and labels
            // past the count are left unchanged.
            Label attributeNameControl = (Label)AttributeName0.Parent.FindControl(attributeNameTemp);
            if (attributeTemp != null)
            {
                attributeNameControl.Text = attributeTemp;
            }
        }

        // The time box is reset to now on every bind, which is why the update path saves AddTime
        // before its call to Bind and restores it afterwards.
        AddTime.Text = DateTime.Now.ToString();


    }
   
    /// <summary>
    /// The grid gets a fresh DataTable on every bind, so the new page index only takes effect after
    /// Bind runs again.
    /// </summary>
    protected void ProductList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        ProductList.PageIndex = e.NewPageIndex;
        Bind();
    }
    protected void ProductList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
       
    }
    /// <summary>
    /// The row's class id is checked against the delete role before anything is removed. A failed
    /// check cancels the event, which leaves the row in place with no message.
    /// </summary>
    protected void ProductList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        //删除产品

        int rowIndex = e.RowIndex;
        string productId = ProductList.DataKeys[rowIndex].Values[0].ToString();
        if (!ManagerLogin.ValidateRole(string.Format("3_{0}_b", ProductList.DataKeys[rowIndex].Values[1])))
        {
            e.Cancel = true;
            return;
        }


        DbFactory dbf = new DbFactory();
        IDb db = dbf.DriverDb();
        db.Open();
        // The product is removed by its id from DataKeys Values[0], which is only valid while the
        // grid still holds the rows it was bound with.
        db.Delete("Product", string.Format("ProductId={0}", productId));
        db.Close();
        // Bind re-queries so the deleted row disappears, and both panels are updated so the new
        // grid and the success message are redrawn.
        Bind();
        Msg.Text = "产品删除成功！";
        Msg.Visible = true;
        MsgUpdatePanel.Update();
        ProductListUpdatePanel.Update();
    }
    protected void ProductList_RowEditing(object sender, GridViewEditEventArgs e)
    {

    }
    protected void ProductList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
       
    }
    protected void Search_Click(object sender, EventArgs e)
    {
        IsSearch.Value = "1";
        Bind();
    }
    protected void ProductList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // DataItemIndex counts across all pages, but DataKeys holds only the current page, so the
        // page offset is subtracted. With PageSize 10 on PageIndex 1, item 13 maps to key 3.
        // Header and footer rows have DataItemIndex -1, give a negative index and end the method
        // here.
        int rowIndex = e.Row.DataItemIndex - ProductList.PageIndex * ProductList.PageSize;
        if (rowIndex < 0)
        {
            return;
        }

        string productClassId = ProductList.DataKeys[rowIndex].Values[1].ToString();

        Button DelBt = (Button)e.Row.FindControl("DelBt");
        Button EditBt = (Button)e.Row.FindControl("EditBt");
        // Both buttons are handled only when the row has a delete button; the edit button is
        // disabled when the class lacks the edit role.
        if (DelBt != null)
        {
            //验证删除权限
            if (!ManagerLogin.ValidateRole(string.Format("3_{0}_b", productClassId)))
            {
                DelBt.Enabled = false;
            }

            //验证修改权限
            if (!ManagerLogin.ValidateRole(string.Format("3_{0}_a", productClassId)))
            {
                EditBt.Enabled = false;
            }
        }
    }
    /// <summary>
    /// Does anything only when every validator passes, then branches on SaveType, which the
    /// addProduct and editProduct commands set. The add branch checks the add role on the chosen
    /// class and inserts a row. The edit branch checks the edit role on the chosen class and on the
    /// product's stored class, then updates. Each value row holds a column name, a value, a type
    /// name and a number, which is 32 only for ProductNumber.
    /// </summary>
    protected void Save_Click(object sender, EventArgs e)
    {
        if (Page.IsValid==true)
        {

           
        string saveType = SaveType.Text.Trim();

        string menuId = PelsaVio.Web.ManageSiteInfo.GetMenuId();

        // SaveType holds the same text the addProduct command writes, so any other text falls
        // through to the update branch.
        if (saveType == "添加")
        {
            if (!ManagerLogin.ValidateRole(string.Format("3_{0}_c", ProductClassList.SelectedValue)))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
      

       
            //图片路径
            PicSmallHyperLink.NavigateUrl = PicSmall.Value;
            // The hidden picture fields are copied into the hyperlinks, and the value rows below
            // read the paths back from those hyperlinks.
            PicBigHyperLink.NavigateUrl = PicBig.Value;

            //属性
            string[] attribute = new string[15];
            // All fifteen attribute columns are always written. The first AttributeNum take the
            // text boxes and the rest get a single space, so with a count of 4, Attribute4 to
            // Attribute14 are stored as a space.
            for (int i = 0; i < 15; i++)
            {
                TextBox attributeControl = (TextBox)Attribute0.Parent.FindControl("Attribute" + i.ToString());
                if (i < Convert.ToInt32(AttributeNum.Value))
                {
                    attribute[i] = attributeControl.Text;
                }
                else
                {
                    attribute[i] = " ";
                }

            }



           
            DbFactory dbf = new DbFactory();
            IDb db = dbf.DriverDb();
            db.Open();
            // Closing in finally releases the connection even when the insert throws, before the
            // exception leaves the handler.
            try
            {

                string[,] value =
                { 
                    { "PicPathSmall",PicSmallHyperLink.NavigateUrl,"NvarChar","0"},
                       { "PicPathBig", PicBigHyperLink.NavigateUrl ,"NVarChar","0"},
                        { "Attribute0",attribute[0],"NVarChar","0"},
                        { "Attribute1",attribute[1],"NVarChar","0"},
                        { "Attribute2",attribute[2],"NVarChar","0"},
                        { "Attribute3",attribute[3],"NVarChar","0"},
                        { "Attribute4",attribute[4],"NVarChar","0"},
                        { "Attribute5",attribute[5],"NVarChar","0"},
                        { "Attribute6",attribute[6],"NVarChar","0"},
                        { "Attribute7",attribute[7],"NVarChar","0"},
                        { "Attribute8",attribute[8],"NVarChar","0"},
                        { "Attribute9",attribute[9],"NVarChar","0"},
                        { "Attribute10",attribute[10],"NVarChar","0"},
                        { "Attribute11",attribute[11],"NVarChar","0"},
                        { "Attribute12",attribute[12],"NVarChar","0"},
                        { "Attribute13",attribute[13],"NVarChar","0"},
                        { "Attribute14",attribute[14],"NVarChar","0"},

                        { "ProductClassId", ProductClassList.SelectedValue.ToString(),"int","0"},
                        { "ProductName",ProductName.Text,"NVarChar","0"},
                        { "ProductNumber",ProductNumber.Text,"NVarChar","32"},
                        { "price",Price.Text,"money","0"},
                        { "ProductShortContent",ProductShortContent.Text,"NVarChar","0"},
                        { "ProductContent",ProductContent.Value.ToString(),"NText","0"},
                        { "MenuId", PelsaVio.Web.ManageSiteInfo.GetMenuId(),"int","0"},
                        { "AddTime", AddTime.Text,"DateTime","0"},
                        { "SiteLanguage", PelsaVio.Web.ManageSiteInfo.SiteLanguage(),"int","0"}
                    };



                db.Insert("Product", value);
            }
            finally
            {
                db.Close();
            }
            Msg.Text = "产品添加成功！";
            Msg.Visible = true;

            //添加后清空	
            ProductName.Text = "";
            ProductShortContent.Text = "";
            ProductContent.Value = "";
            ProductNumber.Text = "";
            Price.Text = "";
            // Only the boxes within the current count are cleared. IsSearch is then reset so Bind
            // lists the whole menu, including the new product.
            for (int i = 0; i < Convert.ToInt32(AttributeNum.Value); i++)
            {
                TextBox attributeControl = (TextBox)Attribute0.Parent.FindControl("Attribute" + i.ToString());
                attributeControl.Text = "";
            }
            AddTime.Text = DateTime.Now.ToString();
            IsSearch.Value = "0";
            Bind();
        }
        else
        {
            // The edit role is checked against the class chosen in the form; a failure also
            // disables the save button for this form.
            if (!ManagerLogin.ValidateRole(string.Format("3_{0}_a", ProductClassList.SelectedValue)))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                Save.Enabled = false;
                MsgUpdatePanel.Update();
                return;
            }
           

            //属性
            string[] attribute = new string[15];
            for (int i = 0; i < 15; i++)
            {
                TextBox attributeControl = (TextBox)Attribute0.Parent.FindControl("Attribute" + i.ToString());
                if (i < Convert.ToInt32(AttributeNum.Value))
                {
                    attribute[i] = attributeControl.Text;
                }
                else
                {
                    attribute[i] = " ";
                }

            }



          

            //图片路径
            PicSmallHyperLink.NavigateUrl = PicSmall.Value;
            PicBigHyperLink.NavigateUrl = PicBig.Value;

            // The chosen class and the time are kept in locals because Bind rebinds
            // ProductClassList and resets AddTime, and both are restored after it.
            string productClassIdTemp = ProductClassList.SelectedValue.ToString();
            string AddTimeTemp=AddTime.Text.ToString();

            DbFactory dbf = new DbFactory();
            IDb db = dbf.DriverDb();
            db.Open();
            try
            {

                string[,] value =
                { 
                      { "PicPathSmall",PicSmallHyperLink.NavigateUrl,"NvarChar","0"},
                       { "PicPathBig", PicBigHyperLink.NavigateUrl ,"NVarChar","0"},                   

                        { "Attribute0",attribute[0],"NVarChar","0"},
                        { "Attribute1",attribute[1],"NVarChar","0"},
                        { "Attribute2",attribute[2],"NVarChar","0"},
                        { "Attribute3",attribute[3],"NVarChar","0"},
                        { "Attribute4",attribute[4],"NVarChar","0"},
                        { "Attribute5",attribute[5],"NVarChar","0"},
                        { "Attribute6",attribute[6],"NVarChar","0"},
                        { "Attribute7",attribute[7],"NVarChar","0"},
                        { "Attribute8",attribute[8],"NVarChar","0"},
                        { "Attribute9",attribute[9],"NVarChar","0"},
                        { "Attribute10",attribute[10],"NVarChar","0"},
                        { "Attribute11",attribute[11],"NVarChar","0"},
                        { "Attribute12",attribute[12],"NVarChar","0"},
                        { "Attribute13",attribute[13],"NVarChar","0"},
                        { "Attribute14",attribute[14],"NVarChar","0"},
                           
                        { "ProductName",ProductName.Text,"NVarChar","0"},
                        { "ProductNumber",ProductNumber.Text,"NVarChar","32"},
                        { "price",Price.Text,"money","0"},
                        { "ProductShortContent",ProductShortContent.Text.ToString(),"NVarChar","0"},
                        { "AddTime", AddTimeTemp,"DateTime","0"},
               
                        { "ProductClassId", productClassIdTemp,"int","0"},
                        { "ProductContent",ProductContent.Value.ToString(),"NText","0"}

                    };



                int editId;
                // EditId was set by the editProduct command; a non-numeric value leaves editId at
                // 0.
                int.TryParse(EditId.Value, out editId);
                //原产品所在分类的修改权限
                DataRow editRow = db.TopRow("ProductClassId", "Product", "ProductId=@p0", "", editId);
                // The product's current class is read with a parameterised query, so moving a
                // product to another class also needs the edit role on the class it came from.
                // When no row is found, only the first check applies. Returning here still runs
                // the finally that closes the connection.
                if (editRow != null && !ManagerLogin.ValidateRole(string.Format("3_{0}_a", (string)editRow["ProductClassId"])))
                {
                    Msg.CssClass = "errorMsg";
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    Save.Enabled = false;
                    MsgUpdatePanel.Update();
                    return;
                }
                // The update is filtered by the same editId the class check used.
                db.Update("Product", value, string.Format("ProductId ={0}", editId));
            }
            finally
            {
                db.Close();
            }
            Msg.Text = "产品更新成功！";
            Msg.Visible = true;
            IsSearch.Value = "0";
            Bind();

            //保持原来的分类与时间	
            ProductClassList.SelectedValue = productClassIdTemp;
            // Restoring after Bind keeps the form showing the class and time of the product just
            // saved.
            AddTime.Text = AddTimeTemp;

          

       
        }

        // Both panels are refreshed only after a successful add or update; the early returns
        // refresh only the message panel.
        MsgUpdatePanel.Update();
        ProductListUpdatePanel.Update();

    }
    }
    /// <summary>
    /// Collects the label text of each empty attribute within the current count and fails if there
    /// is any. With labels Color and Size both empty, the message is the fixed prefix followed by
    /// "Color Size ". Because of Trim, the single-space filler counts as empty.
    /// </summary>
    protected void AttributeValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        int attributeNum = Convert.ToInt32(AttributeNum.Value);
        string inputError = "";
        bool isvalid = true;
        for (int i = 0; i < attributeNum; i++)
        {
            Label attributeNameControl = (Label)AttributeName0.Parent.FindControl("AttributeName" + i.ToString());
            TextBox attributeControl = (TextBox)AttributeName0.Parent.FindControl("Attribute" + i.ToString());
            string attributeTemp = attributeControl.Text.Trim();
            if (attributeTemp == null | attributeTemp == "")
            {
                inputError = inputError + attributeNameControl.Text+" ";
                isvalid = false;
            }
	
        }
        AttributeValidator.ErrorMessage ="必须填写: "+ inputError;
        args.IsValid = isvalid;
    
    }
    protected void TimeCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        // AddTime is accepted only if Convert.ToDateTime parses it under the current culture; any
        // exception from parsing marks it invalid.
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
    /// <summary>
    /// Prepares the shared save form. addProduct sets add mode, clears the fields, puts placeholder
    /// text in the picture fields and enables the picture validators. editProduct stores the
    /// command argument in EditId, loads the product and the menu's config row, and fills the form
    /// with the picture validators off. Any other command only refreshes the save panel.
    /// </summary>
    protected void ProductList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string menuId = PelsaVio.Web.ManageSiteInfo.GetMenuId();
        string commandName = e.CommandName;
        string commandArgument = e.CommandArgument.ToString();
        switch (commandName)
        {
            case "addProduct":
                SaveType.Text = "添加";
                Save.Text = "添加产品";
                //清空文本框
           
                ProductName.Text = "";
                ProductShortContent.Text = "";
                ProductContent.Value = "";
                ProductNumber.Text = "";
                Price.Text = "";


                // The picture fields get placeholder text rather than being empty, and the picture
                // validators are enabled only in add mode.
                PicSmall.Value = "无";
                PicBig.Value = "无";
                PicSmallEditSpan.Visible = false;
                PicBigEditSpan.Visible = false;
                PicSmallHyperLink.Visible = false;
                PicBigHyperLink.Visible = false;
                PicSmallCustomValidator.Enabled = true;
                PicBigCustomValidator.Enabled = true;
                //属性	
                for (int i = 0; i < 15; i++)
                {
                    TextBox attributeControl = (TextBox)Attribute0.Parent.FindControl("Attribute" + i.ToString());
                    attributeControl.Text = " ";
                }

                break;
            case "editProduct":
                SaveType.Text = "编辑";
                Save.Text = "编辑产品";

                PicSmallEditSpan.Visible = true;
                PicBigEditSpan.Visible = true;
                PicSmallHyperLink.Visible = true;
                PicBigHyperLink.Visible = true;
                PicSmallCustomValidator.Enabled = false;
                PicBigCustomValidator.Enabled = false;
                EditId.Value = commandArgument;

                int productId;
                // A non-numeric argument leaves productId at 0.
                int.TryParse(commandArgument, out productId);

                DbFactory dbf = new DbFactory();
                IDb db = dbf.DriverDb();
                db.Open();

                DataRow dr = db.TopRow("ProductName,Price,ProductNumber,ProductClassId,ProductId,ProductContent,ProductShortContent,PicPathSmall,PicPathBig,AddTime,Attribute0,Attribute1,Attribute2,Attribute3,Attribute4,Attribute5,Attribute6,Attribute7,Attribute8,Attribute9,Attribute10,Attribute11,Attribute12,Attribute13,Attribute14", "Product", string.Format("ProductId={0}", productId), "");
                DataRow configRow = db.TopRow("ProductConfigId,AttributeNum,Attribute0,Attribute1,Attribute2,Attribute3,Attribute4,Attribute5,Attribute6,Attribute7,Attribute8,Attribute9,Attribute10,Attribute11,Attribute12,Attribute13,Attribute14", "ProductConfig", string.Format("MenuId={0}", menuId), "");
              
                db.Close();
                //属性	
                int attributeNumInt = Convert.ToInt32((string)configRow["AttributeNum"]);
                AttributeNum.Value = attributeNumInt.ToString();
                for (int i = 0; i < attributeNumInt; i++)
                {
                    string configAttributeTemp = (string)configRow["Attribute"+i.ToString()];
                    string attributeTemp = (string)dr["Attribute" + i.ToString()];
                    

                    string attributeNameTemp = "AttributeName" + i.ToString();
                    Label attributeNameControl = (Label)AttributeName0.Parent.FindControl(attributeNameTemp);
                    TextBox attributeControl = (TextBox)AttributeName0.Parent.FindControl("Attribute" + i.ToString());
                    // A box and its label are filled only when both the config name and the
                    // product value are non-null; otherwise they keep their earlier text.
                    if (configAttributeTemp != null & attributeTemp !=null)
                    {
                        attributeNameControl.Text = configAttributeTemp;
                        attributeControl.Text = attributeTemp;
                    }

                }

                // The string casts require these columns to come back as string values.
                ProductNumber.Text = (string)dr["ProductNumber"];
                Price.Text = (string)dr["Price"];
                ProductName.Text = (string)dr["ProductName"];
                ProductShortContent.Text = (string)dr["ProductShortContent"];
                ProductContent.Value = (string)dr["ProductContent"];
                AddTime.Text = (string)dr["AddTime"];
                // Setting SelectedValue needs the product's class to be among the items Bind last
                // put in this list from the menu's classes.
                ProductClassList.SelectedValue = (string)dr["ProductClassId"];
                PicBigHyperLink.NavigateUrl = (string)dr["PicPathBig"];
                PicSmallHyperLink.NavigateUrl = (string)dr["PicPathSmall"];

                // The hidden picture fields take the stored paths too, so Save_Click, which reads
                // them, writes the same paths back unless they are changed.
                PicSmall.Value = (string)dr["PicPathSmall"];
                PicBig.Value = (string)dr["PicPathBig"];
              
                break;

        }

        ProductSaveUpdatePanel.Update();

    }
    protected void ProductSaveUpdatePanel_Init(object sender, EventArgs e)
    {
        string startupScript = "attributeTrLabelShow();";
        // The script is registered on each request where the panel initialises, so the client
        // function attributeTrLabelShow runs on load. The key attributeTrLabelShow stops it from
        // being added twice in one response.
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "attributeTrLabelShow", startupScript, true);
    }
}
