using System.Web.UI.WebControls;

public partial class manage_Website
{
    protected Label Msg;
    protected Button Save;
    protected TextBox WebsiteName;
    protected TextBox WebsiteTitle;
    protected TextBox KeyWords;
    protected TextBox Description;
    protected TextBox CopyRight;
}
