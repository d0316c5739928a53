/*
 * Manages a tree of single pages that belong to the current menu. It lists them in a grid with
 * indented titles and lets a manager add, edit or delete entries, choosing a parent from a
 * dropdown that shows the same tree. Bind loads the menu's rows, passes them through PopulateTable
 * and binds both the grid and ParentIdList. EditBind loads one row and trims the dropdown so the
 * edited page and the items below it cannot be chosen as its parent. Row commands set SaveType to
 * the add or edit marker, which Save_Click and the file name validator read to choose between
 * insert and update. Permissions are role keys built from a page id, with suffix a for edit, b for
 * delete and c for adding children.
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

public partial class manage_PageChild : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Msg is hidden on every request; handlers that report a result make it visible again.
        this.Msg.Visible = false;
        if (!IsPostBack) {
            Bind();
        }
    }
    protected void Bind() {
        string MenuId= PelsaVio.Web.ManageSiteInfo.GetMenuId();
        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        // The menu id goes into the filter unquoted, exactly as GetMenuId returns it.
        string Values = string.Format("MenuId={0}", MenuId);
        DataTable dt = db.DataTable("OrderId,Title,FileName,ParentId,SinglePageId", "SinglePage", Values, "OrderId ASC");
        db.Close();
        // TitleText is added before Clone so that newTable carries the column; PopulateTable
        // copies rows from dt into the empty clone starting at ParentId 0, and the dropdown uses
        // TitleText as its display text.
        dt.Columns.Add("TitleText");
        DataTable newTable = dt.Clone();
        PelsaVio.Web.Function.PopulateTable(dt, newTable, "Title", "SinglePageId","ParentId", 0, 0);
        this.PageList.DataSource = newTable;
        this.PageList.DataBind();
        this.ParentIdList.DataSource = newTable;
        this.ParentIdList.DataTextField = "TitleText";
        this.ParentIdList.DataValueField = "SinglePageId";
        this.ParentIdList.DataBind();
    }
    protected void EditBind() {
        DbFactory factory = new DbFactory();
        IDb db = factory.DriverDb();
        db.Open();
        int editId;
        // A missing or non-numeric EditId parses to 0.
        int.TryParse(this.EditId.Value, out editId);
        DataRow dr = db.TopRow("PageContent,ParentId,Title,FileName,OrderId,SinglePageId", "singlePage", string.Format("SinglePageId={0}",editId), "");
        db.Close();
        // The edited page itself is selected first so that its position and its depth marker are
        // known for the trimming loop.
        this.ParentIdList.SelectedValue = (string)dr["SinglePageId"];
        string selValue=this.ParentIdList.SelectedItem.Text;
        // Depth is the position of the last ┠ in an item's text, so deeper items have it further
        // right. For example, if the edited item's marker is at 2, following items with markers at
        // 4 or 6 are removed, and the first item at 2 or less ends the loop. itemCount is taken
        // before any removals, so setting n to it always exceeds the shrunken count.
        int nIndex = selValue.LastIndexOf("┠");
        int itemCount = this.ParentIdList.Items.Count;
        for (int n = this.ParentIdList.SelectedIndex+1; n < this.ParentIdList.Items.Count; n++)
        {
            int i=this.ParentIdList.Items[n].Text.LastIndexOf("┠");
            if (i > nIndex) {
                this.ParentIdList.Items.RemoveAt(n);
                // RemoveAt shifts the next item into slot n, so n is stepped back to inspect that
                // slot.
                n--;
            }
            else
            {
                n = itemCount;
            }
        }
        // The edited page itself is then dropped, and its stored parent is selected among the
        // remaining items.
        this.ParentIdList.Items.RemoveAt(this.ParentIdList.SelectedIndex);
        this.ParentIdList.SelectedValue = (string)dr["ParentId"];
        this.PageContent.Value = (string)dr["PageContent"];
        this.PageTitle.Text = (string)dr["Title"];
        this.FileName.Text = (string)dr["FileName"];
        // OrderId is converted with ToString rather than cast, unlike the other columns.
        this.OrderId.Text = dr["OrderId"].ToString();

    }
    protected void PageList_PageIndexChanging(object sender, GridViewPageEventArgs e) {
        this.PageList.PageIndex = e.NewPageIndex;
        this.Bind();
    }
    protected void PageList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string cmdName=e.CommandName;
        string cmdValue=e.CommandArgument.ToString();
        // Bind runs first so the dropdown holds the full tree before an add preselects a parent or
        // EditBind trims it.
        Bind();
        switch (cmdName)
        {
            case "addPage":
                this.SaveType.Text = "添加";
                this.Save.Text = "添加栏目";
                // For an add, the clicked row's argument becomes the preselected parent of the new
                // page.
                this.ParentIdList.SelectedValue=cmdValue;
                this.PageTitle.Text = "";
                this.FileName.Text = "";
                this.PageContent.Value = "";

                break;

            case "editPage":
                this.SaveType.Text = "编辑";
                this.Save.Text = "编辑栏目";
                this.EditId.Value = cmdValue;
                this.EditBind();
                break;

        }
        this.MenuSaveUpdatePanel.Update();
    }
 
    protected void PageList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        HiddenField ParentIdHiddenField = (HiddenField)e.Row.FindControl("ParentIdHiddenField");
        string parentId = "";
        if (ParentIdHiddenField != null) {
            parentId = ParentIdHiddenField.Value.ToString();
        }
        // Rows whose ParentId is 0 are roots; their delete and edit buttons are hidden, so only
        // adding children remains.
        if (parentId == "0") {
            ((Button)e.Row.FindControl("DelBt")).Visible = false;
            ((Button)e.Row.FindControl("EditBt")).Visible = false;
        }
        // DataKeys is indexed by position on the current grid page, so the overall item index is
        // reduced by PageIndex times PageSize; for example, item 23 with page index 2 and size 10
        // maps to key 3. Header and footer rows give a negative value and return here.
        int rowindex = e.Row.DataItemIndex - PageList.PageIndex * PageList.PageSize;
        if (rowindex < 0) {
            return;
        }
        string pageId= this.PageList.DataKeys[rowindex].Values[0].ToString();
        Button EditBt = (Button)e.Row.FindControl("EditBt");
        Button DelBt = (Button)e.Row.FindControl("DelBt");
        Button AddButton = (Button)e.Row.FindControl("AddButton");
        // DelBt is found only on data rows, so the role checks run only there.
        if (DelBt != null) {
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("0_{0}_a",pageId))) {
                EditBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("0_{0}_b", pageId))) {
                DelBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("0_{0}_c", pageId))) {
                AddButton.Enabled = false;
            }
        }

    }
    protected void PageList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int rowindex = e.RowIndex;
        // The delete permission (suffix b) is checked again on the server before anything is
        // removed, and a failure cancels the grid's delete.
        string id = this.PageList.DataKeys[rowindex].Values[0].ToString();
        if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("0_{0}_b", id))) {
            e.Cancel = true;
            return;
        }
        DbFactory fac = new DbFactory();
        IDb db = fac.DriverDb();
        db.Open();
        DataTable singlePage = db.DataTable("SinglePageId,ParentId", "SinglePage", string.Format("menuId={0}",PelsaVio.Web.ManageSiteInfo.GetMenuId()), "");
        // ChildIdList receives every page of the current menu with its ParentId, the starting id
        // and a true flag; whatever list it returns is deleted in one IN statement.
        string delIdStr = PelsaVio.Web.Function.ChildIdList(singlePage, "SinglePageId", "ParentId", id, true);
        db.Delete("SinglePage",string.Format("SinglePageId IN({0})",delIdStr) );
        db.Close();
        this.Bind();
        this.Msg.Text = "栏目删除成功！";
        this.Msg.Visible = true;
        this.MsgUpdatePanel.Update();
    }
 
 
    protected void PageAddCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        DbFactory fac = new DbFactory();
        IDb db = fac.DriverDb();
        db.Open();
        int count;
        string selValue=  this.SaveType.Text;
        // Quotes are doubled. In add mode, any row with this file name fails the check; in edit
        // mode the edited row is excluded, so keeping its own file name passes.
        string fileName = args.Value.ToString().Replace("'", "''");
        if (selValue == "添加") {
            count = db.Scalar("count(FileName)", "SinglePage", string.Format("FileName='{0}'",fileName));
        }
        else {
             int editId;
             int.TryParse(this.EditId.Value, out editId);
             count = db.Scalar("count(FileName)", "SinglePage", string.Format("FileName='{0}' AND SinglePageId<>{1}", fileName,editId));
        }
        db.Close();
        // A count above zero means another page already uses the file name.
        if (count > 0)
        {
            args.IsValid = false;
            return;
        }
        args.IsValid = true;
        
    }

 
    protected void Save_Click(object sender, EventArgs e)
    {
        if (this.IsValid) {
            string saveType = this.SaveType.Text.Trim();
            if (saveType == "添加") {
                //首先，验证是否有操作子栏目的权限
                       if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("0_{0}_c", this.ParentIdList.SelectedValue))) {
                            this.Msg.CssClass = "errorMsg";
                            this.Msg.Text = "您无此权限";
                            this.Msg.Visible = true;
                            this.MsgUpdatePanel.Update();
                    return;
                }
                DbFactory fac = new DbFactory();
                IDb db = fac.DriverDb();
                db.Open();
                // Each row is column, value, type name and size; MenuId and SiteLanguage come from
                // the current management context, not from the form.
                string[,] getStr ={
                                          {"ParentId",this.ParentIdList.SelectedValue.ToString(),"int","0"}, 
                                          {"Title",this.PageTitle.Text,"NVarChar","0"}, 
                                          {"FileName",this.FileName.Text,"NVarChar","32"}, 
                                          {"PageContent",this.PageContent.Value.ToString(),"NText","0"}, 
                                          {"MenuId",PelsaVio.Web.ManageSiteInfo.GetMenuId(),"int","0"}, 
                                          {"OrderId",this.OrderId.Text,"int","0"},
                                          {"SiteLanguage",PelsaVio.Web.ManageSiteInfo.SiteLanguage(),"int","0"}
                   };
                try {
                    db.Insert("SinglePage",getStr);
                }
                finally {
                    db.Close();
                }
                this.Msg.Text = "栏目添加成功！";
                this.Msg.Visible = true;
                this.PageTitle.Text = "";
                this.FileName.Text = "";
                this.PageContent.Value = "";
                // After the form is cleared, Bind reloads both the grid and the dropdown so the
                // new page appears.
                this.Bind();
            }
            else {
                int editId;
                int.TryParse(EditId.Value, out editId);
                 //首先，验证是否有操作子栏目的权限（所选上级及所编辑的栏目）
                       if (!PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("0_{0}_a", this.ParentIdList.SelectedValue))
                           || !PelsaVio.Web.ManagerLogin.ValidateRole(string.Format("0_{0}_a", editId))) {
                            this.Msg.CssClass = "errorMsg";
                            this.Msg.Text = "您无此权限";
                            this.Msg.Visible = true;
                            this.MsgUpdatePanel.Update();
                    return;
                }
                DbFactory fac = new DbFactory();
                IDb db = fac.DriverDb();
                db.Open();
                string[,] getStr ={
                                             {"Title",this.PageTitle.Text,"NVarChar","0"}, 
                                             {"FileName",this.FileName.Text,"NVarChar","32"}, 
                                             {"OrderId",this.OrderId.Text,"int","0"}, 
                                             {"ParentId",this.ParentIdList.SelectedValue,"int","0"}, 
                                             {"PageContent",this.PageContent.Value.ToString(),"NText","0"}
                };
                // editId is 0 when EditId is empty or not a number.
                string Values = string.Format("SinglePageId={0}",editId);
                try {
                    db.Update("SinglePage", getStr, Values);
                }
                finally {
                    db.Close();
                }
                this.Msg.Text = "子栏目编辑成功！";
                this.Msg.Visible = true;
                // Bind restores the full dropdown, and EditBind then trims it again for the page
                // still being edited, so the form stays in edit mode showing the saved values.
                Bind();
                EditBind();
            }
            this.MsgUpdatePanel.Update();
            this.PageListUpdatePanel.Update();
        }
    }
}
