/*
 * Maps the Id query parameter to a redirect: "54" goes to a site-relative page and "55" to an
 * absolute address on another host. Any other or missing Id falls through, and the page renders
 * itself.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class error : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string id = Request.QueryString["Id"];
        switch (id)
        {
            case "54":
                {
                    Response.Redirect("/message1.htm");
                    break;
                }
            case "55":
                {
                    Response.Redirect("http://www.company.example/message.htm");
                    break;
                }
        }
    }
}
