/*
 * Manages a tree of picture categories for the current menu. Bind loads every PicClass row of the
 * menu ordered by OrderId and lets Function.PopulateTable fill a copy that has a ClassNameText
 * column. That copy feeds both the grid and the parent dropdown used when adding. Grid paging,
 * edit and cancel set an index and rebind; delete removes a class, its descendants and their
 * pictures; update writes order, name and file name. Each action checks ValidateRole with a string
 * built from a class id, and two validators reject a FileName already used by any other PicClass
 * row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio;
using PelsaVio.Data;
using PelsaVio.Web;
public partial class manage_PicClass : System.Web.UI.Page 
{
    
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // The CSS class is reset here because the permission-error path in AddClass_Click switches
        // Msg to errorMsg.
        Msg.CssClass="msg";
        Msg.Visible=false;
        if(!IsPostBack)
        {
            Bind();
        }       
    }
    protected void Bind()
    {
        string menuId=ManageSiteInfo.GetMenuId();
        
        // With no menu id, the manager is signed out and nothing is bound.
        if(menuId==null)
        {
            ManagerLogin.Out();
            return;
        }
        DbFactory df=new DbFactory();
        IDb driver=df.DriverDb();
        driver.Open();
        string conditions=string.Format("MenuId={0}",menuId);
        DataTable dt=driver.DataTable("OrderId,ClassName,FileName,ParentId,PicClassId","PicClass",conditions,"OrderId ASC");  
        driver.Close();
        
        // The column is added before Clone, so resultDataTable copies the schema with
        // ClassNameText in it for PopulateTable to fill.
        dt.Columns.Add("ClassNameText");        
        DataTable resultDataTable=dt.Clone();
        Function.PopulateTable(dt,resultDataTable,"ClassName","PicClassId","ParentId",0,0);
        PicClassList.DataSource=resultDataTable;
        PicClassList.DataBind();
        // The dropdown shares the grid's table, so any listed class can be chosen as the parent of
        // a new class.
        ClassList.DataSource=resultDataTable;
        ClassList.DataTextField="ClassNameText";
        ClassList.DataValueField="PicClassId";
        ClassList.DataBind();  
    }
   
    protected void PicClassList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid is rebound after each index change because its rows come from Bind, not from
        // saved state.
        PicClassList.PageIndex=e.NewPageIndex;
        Bind();
    }
    protected void PicClassList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        PicClassList.EditIndex=-1;
        Bind();
    }
    protected void PicClassList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int picclassIdRowIndex=e.RowIndex;
        // DataKeys is indexed by row position within the current page, which matches e.RowIndex.
        string picclassId=PicClassList.DataKeys[picclassIdRowIndex].Values[0].ToString();
        // Deleting needs the "2_{id}_e" role; cancelling leaves the grid as it was.
        if(!ManagerLogin.ValidateRole(string.Format("2_{0}_e",picclassId)))
        {
            e.Cancel=true;
            return;
        }
        DbFactory df=new DbFactory();
        IDb driver=df.DriverDb();
        driver.Open();
        // All classes of the menu are loaded so ChildIdList can walk ParentId links and build the
        // id list used in IN(...).
        DataTable picclassDataTable=driver.DataTable("PicClassId,ParentId","PicClass",string.Format("menuId={0}",ManageSiteInfo.GetMenuId()),"");
        string picClassIdChildIdList=Function.ChildIdList(picclassDataTable,"PicClassId","ParentId",picclassId,true);
        driver.Delete("PicClass",string.Format("PicClassId IN({0})",picClassIdChildIdList));
        // Pictures are deleted with the same id list, so pictures in every removed class go too.
        driver.Delete("pic",string.Format("PicClassId IN({0})",picClassIdChildIdList));
        driver.Close();
        Bind();
        Msg.Text="分类删除成功！";
        Msg.Visible=true;
        MsgUpdatePanel.Update();
        // The add panel is refreshed because Bind rebuilt its parent dropdown without the deleted
        // classes.
        AddPicClassUpdatePanel.Update();
    }
    protected void PicClassList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        PicClassList.EditIndex=e.NewEditIndex;
        Bind();
    }
    protected void PicClassList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // Editing needs the "2_{id}_d" role, the same string that enables EditBt in RowDataBound.
        if(!ManagerLogin.ValidateRole(string.Format("2_{0}_d",PicClassList.DataKeys[e.RowIndex].Values[0])))
        {
            e.Cancel=true;
            return;
        }
        // IsValid includes PicClassListCustomValidator, which checks that the edited FileName is
        // unique.
        if(IsValid)
        {
            int classNameRowIndex=e.RowIndex;
            // OrderId is read from the bound field's textbox in cell 1, while ClassName and
            // FileName come from named template controls.
            string orderId=((TextBox)(PicClassList.Rows[classNameRowIndex].Cells[1].Controls[0])).Text.ToString();
            string className=((TextBox)(PicClassList.Rows[classNameRowIndex].FindControl("ClassName"))).Text.ToString();
            string fileName=((TextBox)(PicClassList.Rows[classNameRowIndex].FindControl("FileName"))).Text.ToString();
            DbFactory df=new DbFactory();
            IDb driver=df.DriverDb();
            driver.Open();
            string[,] updates={
                {"ClassName",className,"NVarChar","0"},
                {"FileName",fileName,"NVarChar","32"},
                {"OrderId",orderId,"int","0"}
            };
            string picclassId=PicClassList.DataKeys[classNameRowIndex].Values[0].ToString();
            string conditions=string.Format("PicClassId={0}",picclassId);
            driver.Update("PicClass",updates,conditions);
            driver.Close();
            Msg.Text="分类编辑成功！";
            Msg.Visible=true;
        }
        // The edit index is cleared even when validation fails, so the row leaves edit mode and
        // the typed values are not saved.
        PicClassList.EditIndex=-1;
        Bind();
        MsgUpdatePanel.Update();
        AddPicClassUpdatePanel.Update();
    }
    
    
    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        DbFactory df=new DbFactory();
        IDb driver=df.DriverDb();
        driver.Open();
        // The count covers PicClass rows of every menu, and single quotes are doubled before the
        // value is placed in the condition.
        int count=driver.Scalar("count(FileName)","PicClass",string.Format("FileName='{0}'",args.Value.ToString().Replace("'","''")));
        driver.Close();
        if(count>0)
        {
            args.IsValid=false;
            return;
        }
        args.IsValid=true;
    }
    protected void PicClassList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        
        // Header and footer rows have no hidden field, so parentId stays "" for them; rows with
        // ParentId "0" lose their delete and edit buttons.
        HiddenField parentIdHf=(HiddenField)(e.Row.FindControl("ParentIdHiddenField"));
        string parentId="";
        if(parentIdHf!=null)
        {
            parentId=parentIdHf.Value.ToString();
        }
        if(parentId=="0")
        {
            ((Button)(e.Row.FindControl("DelBt"))).Visible=false;
            ((Button)(e.Row.FindControl("EditBt"))).Visible=false;
        }
        // DataItemIndex counts across all pages, so the page offset is subtracted to get the
        // DataKeys index. For example, with PageSize 10 on PageIndex 2, item 23 maps to 3. A
        // header row's negative index returns here.
        int dataSourceIndex=e.Row.DataItemIndex-PicClassList.PageIndex*PicClassList.PageSize;
        if(dataSourceIndex<0)
        {
            return;
        }
        string picClassId=PicClassList.DataKeys[dataSourceIndex].Values[0].ToString();
        Button editBt=(Button)(e.Row.FindControl("EditBt"));
        Button delBt=(Button)(e.Row.FindControl("DelBt"));
        if(delBt!=null)
        {
            // EditBt follows the "_d" role and DelBt the "_e" role, matching the checks in
            // RowUpdating and RowDeleting.
            if(!ManagerLogin.ValidateRole(string.Format("2_{0}_d",picClassId)))
            {
                editBt.Enabled=false;
            }
            if(!ManagerLogin.ValidateRole(string.Format("2_{0}_e",picClassId)))
            {
                delBt.Enabled=false;
            }
                     
        }
    }
    protected void AddClass_Click(object sender, EventArgs e)
    {
        if(IsValid)
        {
            // Adding a class under the selected parent needs the "2_{parentId}_f" role.
            if(!ManagerLogin.ValidateRole(string.Format("2_{0}_f",ClassList.SelectedValue)))
            {
                Msg.CssClass="errorMsg";
                Msg.Text="您无此权限";
                Msg.Visible=true;
                MsgUpdatePanel.Update();
                return;
            }
            DbFactory df=new DbFactory();
            IDb driver=df.DriverDb();
            driver.Open();
            string[,] inserts={
                {"ParentId",ClassList.SelectedValue.ToString(),"int","0"},
                {"ClassName",ClassName.Text,"NVarChar","0"},
                {"FileName",FileName.Text,"NVarChar","32"},
                {"MenuId",ManageSiteInfo.GetMenuId(),"int","0"},
                {"OrderId",OrderId.Text,"int","0"},
                {"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}                
                };
            driver.Insert("PicClass",inserts);
            driver.Close();
            Msg.Text="分类添加成功！";
            Msg.Visible=true;
            // Name and file name are cleared for the next entry, while OrderId keeps its value.
            ClassName.Text="";
            FileName.Text="";
            Bind();
            MsgUpdatePanel.Update();
            PicClassListUpdatePanel.Update();
            
        }
    }
    protected void PicClassListCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        // EditIndex is read here, so this validator only works while a row is being updated;
        // excluding the row's own id lets it keep its current FileName.
        string picclassId=PicClassList.DataKeys[PicClassList.EditIndex].Values[0].ToString();
        DbFactory df=new DbFactory();
        IDb driver=df.DriverDb();
        driver.Open();
        int count=driver.Scalar("count(FileName)","PicClass",string.Format("FileName='{0}' AND PicClassId<>{1}",args.Value.ToString().Replace("'","''"),picclassId));
        driver.Close();
        if(count>0)
        {
            args.IsValid=false;
            return;
        }
        args.IsValid=true;
    }
}
