/*
 * Edits the single content page tied to the current menu, using the menu id from ManageSiteInfo.
 * On first load, Bind reads the menu row and the top-level singlePage row. If that page row is
 * missing, Bind inserts an empty one; otherwise it fills the editor and enables UpDate only when
 * ValidateRole passes for the page id. UpDate_Click repeats the role check on postback, then
 * writes the title, file name and content back to the same top-level row.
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
public partial class manage_Page : System.Web.UI.Page 
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Msg is hidden on every request, so a message appears only on the request that sets it.
        Msg.Visible = false;
        if(!IsPostBack)
        {
            Bind();
        }
    }
    protected void Bind()
    {        
        string menuId=ManageSiteInfo.GetMenuId();
        DbFactory df=new DbFactory();
        IDb driver=df.DriverDb();
        driver.Open();
        DataRow menuRow=driver.TopRow("MenuName,FileName,MenuId","menu",string.Format("MenuId={0}",menuId),"");
        // parentId=0 picks the top-level page of the menu, and only the first matching row is
        // used.
        DataRow singlePageRow=driver.TopRow("PageContent,SinglePageId","singlePage",string.Format("MenuId={0} AND parentId=0",menuId),"");
        // On the first visit, a row is created from the menu's name and file name; the editor
        // stays empty and UpDate's Enabled is not changed here.
        if(singlePageRow==null)
        {
            string[,] inserts={                   
                    {"Title",(string)menuRow["MenuName"],"NVarChar","0"},
                    {"FileName",(string)menuRow["FileName"],"NVarChar","32"},
                    {"MenuId",menuId,"int","0"},
                    {"PageContent","","NVarChar","0"},
                    {"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}
                };
            driver.Insert("SinglePage",inserts);
        }
        else
        {
            // Index 0 is PageContent and index 1 is SinglePageId, following the order of the
            // select list.
            PageContent.Value=(string)singlePageRow[0];
            UpDate.Enabled=true;
            if(!ManagerLogin.ValidateRole(string.Format("0_{0}_a",singlePageRow[1].ToString())))
            {
                UpDate.Enabled=false;
            }          
        }
        driver.Close();
        MenuName.Text=(string)menuRow["MenuName"];
    }
    protected void UpDate_Click(object sender, EventArgs e)
    {        
        string menuId=ManageSiteInfo.GetMenuId();
        string fileName=ManageSiteInfo.GetFileName();
        string menuName=ManageSiteInfo.GetMenuName();
        DbFactory df=new DbFactory();
        IDb driver=df.DriverDb();
        driver.Open();
        // When no top-level row is found, the role check below is skipped and the update still
        // runs.
        DataRow singlePageRow=driver.TopRow("SinglePageId","singlePage","MenuId=@p0 AND ParentId=0","",menuId);
        if(singlePageRow!=null && !ManagerLogin.ValidateRole(string.Format("0_{0}_a",singlePageRow[0].ToString())))
        {
            driver.Close();
            Msg.CssClass="errorMsg";
            Msg.Text="您无此权限";
            Msg.Visible=true;
            return;
        }
        // Title and FileName come from ManageSiteInfo, not from the form, so each save copies the
        // menu's current name and file name into the page.
        string[,] updates={{"Title",menuName,"NVarChar","0"},{"FileName",fileName,"NVarChar","32"},{"PageContent",PageContent.Value.ToString(),"NText","0"}};
        driver.Update("singlePage",updates,string.Format("MenuId={0} AND ParentId =0",menuId));
        driver.Close();
        Msg.Text="内容更新成功！";
        Msg.Visible=true;        
    }
}
