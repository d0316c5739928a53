using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_Manager
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected GridView ManagerList;
    protected UpdatePanel ManagerListUpdatePanel;
    protected TextBox ManagerName;
    protected TextBox Password;
    protected TextBox PenName;
    protected CheckBoxList ManagerRoleCheckBoxList;
    protected TextBox LoginUrl;
    protected Button Save;
}
