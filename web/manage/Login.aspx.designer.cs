using System.Web.UI.WebControls;

public partial class manage_Login
{
    protected Label ShowErr;
    protected Literal Aeseeecch;
    protected TextBox UserName;
    protected TextBox Password;
    protected TextBox Code;
    protected Button LoginBt;
    protected CustomValidator CustomValidator1;
}
