using System.Web.UI.WebControls;

public partial class manage_Default
{
    protected Label ManagerName;
    protected Label PenName;
    protected Label LoginCount;
    protected Label AddTime;
    protected Label UpTime;
    protected Label LastLoginTime;
    protected Label LoginTime;
    protected Label LastLoginIP;
    protected Label LoginIP;
    protected Label IsOkLabel;
    protected Label DomainNameLabel;
    protected TextBox SNBox;
}
