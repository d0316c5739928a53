using System.Web.UI.WebControls;

public partial class Register
{
    protected Literal SiteMapPath;
    protected Label Step1;
    protected Label Step2;
    protected Panel StepPanel1;
    protected Panel StepPanel2;
    protected Literal Agreement;
    protected TextBox MemberName;
    protected TextBox Password;
    protected TextBox FullName;
    protected RadioButtonList SexList;
    protected TextBox Email;
    protected TextBox Tel;
    protected TextBox Fax;
    protected TextBox Address;
    protected TextBox QQ;
    protected TextBox Msn;
}
