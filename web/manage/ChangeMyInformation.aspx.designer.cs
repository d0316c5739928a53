using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_ChangeMyInformation
{
    protected Button Chanage;
    protected Label Msg;
    protected Label ManagerName;
    protected TextBox PenName;
    protected TextBox OldPassword;
    protected TextBox Password;
    protected TextBox AffirmPassword;
    protected UpdatePanel MsgUpdatePanel;
}
