/*
 * Edits per-menu product settings. Bind makes sure the menu has a ProductClass row and a
 * ProductConfig row, creating them on the first visit. It then shows AttributeNum and the first
 * AttributeNum attribute names in the textboxes Attribute0 to Attribute14. Save_Click validates
 * those boxes, checks the "m{menuId}_h" role, writes the count and all fifteen attribute columns,
 * and rebinds. Client functions attributeTrShow and attributeTrLoad run on dropdown change and on
 * panel init.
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


public partial class manage_Product : System.Web.UI.Page 
{
    
    
    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.Visible=false;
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
        // The menu row supplies the default class name, the default file name and the id for the
        // role check.
        DataRow menuRow=driver.TopRow("MenuName,FileName,MenuId","menu",string.Format("MenuId={0}",menuId),"");
        int count=driver.Scalar("count(ProductClassId)","ProductClass",string.Format("MenuId={0}",menuId));
        // The first visit creates a root product class named after the menu.
        if(count<1)
        {
            string[,] inserts={                   
                    {"ClassName",(string)menuRow["MenuName"],"NVarChar","0"},
                    {"FileName",(string)menuRow["FileName"],"NVarChar","32"},
                    {"MenuId",menuId,"int","0"},
                    {"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}
                };
            driver.Insert("ProductClass",inserts);
        }
        // An empty config row holding only MenuId is created when missing, so the TopRow read
        // below finds a row.
        count=driver.Scalar("count(ProductConfigId)","ProductConfig",string.Format("MenuId={0}",menuId));
        if(count<1)
        {
            string[,] inserts={
                {"MenuId",menuId,"int","0"}
            };
            driver.Insert("ProductConfig",inserts);
        }
        DataRow productConfigRow=driver.TopRow("ProductConfigId,AttributeNum,Attribute0,Attribute1,Attribute2,Attribute3,Attribute4,Attribute5,Attribute6,Attribute7,Attribute8,Attribute9,Attribute10,Attribute11,Attribute12,Attribute13,Attribute14","ProductConfig",string.Format("MenuId={0}",menuId),"");
        driver.Close();
        // The hidden field carries the config id across the postback to Save_Click; the string
        // casts here expect the driver to return column values as strings.
        ProductConfigId.Value=(string)productConfigRow["ProductConfigId"];
        int attributeNum=Convert.ToInt32((string)(productConfigRow["AttributeNum"]));
        AttributeNum.SelectedValue=attributeNum.ToString();
        // Only the first attributeNum boxes are filled; with AttributeNum 3, Attribute0 to
        // Attribute2 get values and the rest are left alone.
        for(int i=0;i<attributeNum;i++)
        {
            string attributeValue=(string)(productConfigRow["Attribute"+i.ToString()]);
            string id="Attribute"+i.ToString();
            // Boxes are found by id in Attribute0's parent, so all fifteen must share that
            // container.
            TextBox txt =(TextBox)(Attribute0.Parent.FindControl(id));        
            txt.Text=attributeValue;
        }
        MenuName.Text=(string)menuRow["MenuName"];         
        AttributeNum.Attributes.Add("onchange", "attributeTrShow(this)");
        // Save is disabled without the role, and Save_Click checks the role again on postback.
        if(!ManagerLogin.ValidateRole(string.Format("m{0}_h",(string)menuRow["MenuId"])))
        {
            Save.Enabled=false;
        }
    }
    protected void Save_Click(object sender, EventArgs e)
    {
        if(IsValid)
        {
            string menuId=ManageSiteInfo.GetMenuId();
            if(!ManagerLogin.ValidateRole(string.Format("m{0}_h",menuId)))
            {
                Msg.Text="您无此权限";
                Msg.Visible=true;
                MsgUpdatePanel.Update();
                return;
            }
            // With AttributeNum 4, attributes 0 to 3 come from the boxes and 4 to 14 are stored as
            // a single space.
            string[] attributes=new string[15];
            for(int i=0;i<15;i++)
            {                                                      
                TextBox txt =(TextBox)(Attribute0.Parent.FindControl("Attribute"+i.ToString()));
                if(i<Convert.ToInt32(AttributeNum.SelectedValue))
                {
                    attributes[i]=txt.Text;
                }
                else
                {
                    attributes[i]=" ";
                }
            }
            DbFactory df=new DbFactory();
            IDb driver=df.DriverDb();
            driver.Open();
            string[,] updates={                   
                {"AttributeNum",AttributeNum.SelectedValue.ToString(),"int","0"},
                {"Attribute0",attributes[0],"NVarChar","0"},
                {"Attribute1",attributes[1],"NVarChar","0"},
                {"Attribute2",attributes[2],"NVarChar","0"},
                {"Attribute3",attributes[3],"NVarChar","0"},
                {"Attribute4",attributes[4],"NVarChar","0"},
                {"Attribute5",attributes[5],"NVarChar","0"},
                {"Attribute6",attributes[6],"NVarChar","0"},
                {"Attribute7",attributes[7],"NVarChar","0"},
                {"Attribute8",attributes[8],"NVarChar","0"},
                {"Attribute9",attributes[9],"NVarChar","0"},
                {"Attribute10",attributes[10],"NVarChar","0"},
                {"Attribute11",attributes[11],"NVarChar","0"},
                {"Attribute12",attributes[12],"NVarChar","0"},
                {"Attribute13",attributes[13],"NVarChar","0"},
                {"Attribute14",attributes[14],"NVarChar","0"}
                };
            int productConfigId;
            // If the hidden value does not parse, productConfigId stays 0.
            int.TryParse(this.ProductConfigId.Value,out productConfigId);
            driver.Update("ProductConfig",updates,string.Format("ProductConfigId={0}",productConfigId));
            driver.Close();
            Msg.Text="配置更新成功！";
            Msg.Visible=true;   
            // Bind rereads the saved config so the page shows what was stored.
            Bind();
            MsgUpdatePanel.Update();
            
        }
    }   
    
    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        bool isValid=true;
        // Each of the first AttributeNum boxes must be non-blank after trimming.
        for(int i=0;i<Convert.ToInt32(AttributeNum.SelectedValue);i++)
        {
            TextBox txt =(TextBox)(Attribute0.Parent.FindControl("Attribute"+i.ToString()));
            string s=txt.Text.Trim();
            if(s==null || s=="")
            {
                isValid=false;
                // Setting i to 15 ends the loop after the first blank box whenever AttributeNum is
                // 16 or less.
                i=15;
            }            
        }  
        args.IsValid=isValid;
    }
    protected void AttributeUpdatePanel_Init(object sender, EventArgs e)
    {
        string script = "attributeTrLoad();";
        // Registering a startup script asks the page to call attributeTrLoad in the browser,
        // presumably to set which attribute rows show to match AttributeNum.
        ScriptManager.RegisterStartupScript(this.Page,typeof(Page), "attributeTrLoad", script, true);
    }
}
