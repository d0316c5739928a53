/*
 * Page whose Load handler is empty, so it only renders its markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Web;
public partial class manage_Error : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
