/*
 * Lets the signed-in manager change their own pen name and, optionally, their password in the
 * manager table. On first load, Page_Load fills the form from session values through ShowInfo, and
 * it disables the submit button for managers who lack the page role.
 * CustomValidator1_ServerValidate checks the entered old password by counting manager rows that
 * match the session's manager name and the MD5 of the input. Chanage_Click runs only when page
 * validation passed; it checks the role again, writes the update and refreshes the session pen
 * name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_ChangeMyInformation : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e) {
        // This only disables the button; Chanage_Click repeats the same role check, so the posted
        // event is refused even if it arrives.
        if (!PelsaVio.Web.ManagerLogin.ValidateRole("C_ChangeMyInformation.aspx")) {
            this.Chanage.Enabled = false;
        }
        this.Msg.Visible = false;
        if (!this.IsPostBack) {
            this.ShowInfo();
        }
    }
    protected void ShowInfo() {
        // If the session holds no manager name, the fields keep whatever the markup rendered.
        string managerName = (string)Session["managerName"];
        if (managerName != null) {
            this.ManagerName.Text =managerName;
            this.PenName.Text = (string)Session["penName"];
        }
    }
 
    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args) {
        // Single quotes in the name are doubled so the value stays inside the SQL literal, and the
        // password is compared in MD5 form, the same form Chanage_Click stores.
        string selValues=string.Format("ManagerName='{0}' AND Password='{1}'",
            ((string)Session["ManagerName"] ?? "").Replace("'", "''"),PelsaVio.Web.Function.MD5(args.Value.ToString()));
        DbFactory fac = new DbFactory();
        IDb db = fac.DriverDb();
        db.Open();
        int matchCount = db.Scalar("count('ManagerName')",
             "manager",selValues);
        db.Close();
        // Any matching row accepts the old password; zero rows fail the validator, which makes
        // IsValid false for Chanage_Click.
        if (matchCount > 0) {
            args.IsValid = true;
        }
        else {
            args.IsValid = false;
        }
    }

 
    protected void Chanage_Click(object sender, EventArgs e) {
        if (this.IsValid) {
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("C_ChangeMyInformation.aspx")) {
                this.Msg.CssClass = "errorMsg";
                this.Msg.Text = "您无此权限";
                this.Msg.Visible = true;
                this.MsgUpdatePanel.Update();
                return;
            }
            DbFactory fac = new DbFactory();
            IDb db = fac.DriverDb();
            db.Open();
            string[,] getStr;
            // If any of the three password boxes is empty, only pen name and update time are
            // written and the stored password is left alone. Each row is column, value, type name
            // and size.
            if (this.OldPassword.Text == "" | this.Password.Text == "" | this.AffirmPassword.Text == "") {
                getStr = new string[,] {
                                      {"PenName",this.PenName.Text.ToString(),"NVarChar","32"}, 
                                      {"UpTime",System.DateTime.Now.ToString(),"DateTime","0"}
                                      };
            }
            else {
                getStr = new string[,] {
                                      {"PenName",this.PenName.Text.ToString(),"NVarChar","32"}, 
                                      {"UpTime",System.DateTime.Now.ToString(),"DateTime","0"}, 
                                      {"Password",PelsaVio.Web.Function.MD5(this.Password.Text.ToString()),"NVarChar","32"}
                                      };
            }
            string Values = string.Format(
                "ManagerName='{0}'", ((string)Session["ManagerName"] ?? "").Replace("'", "''"));
            db.Update("manager", getStr, Values);
            db.Close();
            // The session pen name is set before ShowInfo, which reads it back into the form.
            Context.Session["penName"] = this.PenName.Text.ToString();
            this.ShowInfo();
            this.Msg.Text = "资料修改成功！";
            this.Msg.Visible = true;
            this.MsgUpdatePanel.Update();
         }
    }
}
