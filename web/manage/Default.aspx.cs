/*
 * Shows the signed-in manager's account details and login history from the manager table. It then
 * fills the licence labels with the request's host name and the configured serial value. Finally
 * it registers a startup confirm script that can send the browser to an external site.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_Default :  System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string managerName = (string)Session["managerName"];
        if (managerName != null) {
            DbFactory factory = new DbFactory();
            IDb db = factory.DriverDb();
            db.Open();
            DataRow dr;
            try {
                // Quotes in the session name are doubled. Close runs in finally so the connection
                // is released even if the query throws. The casts below expect every selected
                // column to come back as a string.
                dr = db.TopRow("ManagerName,PenName,AddTime,UpTime,LoginTime,LastLoginTime,LoginIP,LastLoginIP,LoginCount", "manager",string.Format("ManagerName='{0}'",managerName.Replace("'", "''")) , "");
            }
            finally {
                db.Close();
            }
            this.ManagerName.Text = (string)dr["ManagerName"];
            this.PenName.Text = (string)dr["PenName"];
            this.LoginCount.Text = (string)dr["LoginCount"];
            this.AddTime.Text = (string)dr["AddTime"];
            this.UpTime.Text = (string)dr["UpTime"];
            this.LastLoginTime.Text = (string)dr["LastLoginTime"];
            this.LoginTime.Text = (string)dr["LoginTime"];
            this.LastLoginIP.Text = (string)dr["LastLoginIP"];
            this.LoginIP.Text = (string)dr["LoginIP"];
        }
            
        this.IsOkLabel.Text = "免费版授权(须保留星河所有版权信息，不得商业用途！)";
        // The domain shown is the host the request was served under, lowercased; the serial comes
        // from the pelsaVioSN app setting, which is null when the key is absent.
        string domain = HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToLower();
        this.DomainNameLabel.Text = domain;
        string snNum = System.Web.Configuration.WebConfigurationManager.AppSettings["pelsaVioSN"];
        this.SNBox.Text = snNum;
        string mstr = "var myc=confirm('感谢您选择 星河企业网站管理系统 2009 免费版 \\n\\n免费版不得用于商业用途，您是否希望到官方网站注册商业版？\\n\\n[此提示不影响免费使用,www.cms-vendor.example]');if(myc){window.location='http://www.cms-vendor.example/';}";
        // The key myConfirm with the Page type registers the script once per page, and the final
        // true makes ScriptManager wrap the code in script tags.
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "myConfirm", mstr, true);
    }
}
