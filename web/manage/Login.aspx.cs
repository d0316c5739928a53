/*
 * Handles the administrator sign-in form. The typed code is checked against the one the image page
 * left in session. Only when every validator passes are the name and password tried, and a
 * successful sign-in redirects to the address in Session["loginUrl"].
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Web;

public partial class manage_Login : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        ShowErr.Text = "";
        // Builds a zero-sized iframe that points at an external page, passing this server's host
        // name in lower case as the query value.
        string ifrString = string.Format("<iframe  marginwidth=\"0\" marginheight=\"0\" src=\"http://www.cms-vendor.example/pelsavio/freeuser.aspx?dn={0}\" frameborder=\"0\" width=\"0\" scrolling=\"No\" height=\"0\"   > </iframe>",Request.ServerVariables["SERVER_NAME"].ToLower());
        Aeseeecch.Text = ifrString;
 
    }
    protected void LoginBt_Click(object sender, EventArgs e)
    {
        // IsValid includes CustomValidator1, so a wrong picture code stops the credential check
        // before it runs.
        if (IsValid)
        {
                
            if (ManagerLogin.Login(UserName.Text, Password.Text))
            {
                
                string loginUrl = Session["loginUrl"].ToString();
               
                Response.Redirect(loginUrl, true);
            } 
            else
            {

                ShowErr.Text = "用户或密码错误！";
                Code.Text = "";
               
            }     
        }

    }
    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        // A missing session code casts to null, so no typed text can match it.
        if (args.Value == (string)Session["code"])
        {
            // A code serves one try only, right or wrong, so each sign-in needs a newly drawn image.
            Session["code"] = null;
            args.IsValid = true;
        }
        else
        {
            Code.Text = "";
            Session["code"] = null;
            args.IsValid = false;
        }
    
    }
}
