using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_ManagerRole
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected TextBox AddRoleTitle;
    protected Button AddClass;
    protected GridView ManagerRoleList;
    protected UpdatePanel ManagerRoleListUpdatePanel;
    protected Panel ManagerRoleEditPanel;
    protected HiddenField EditId;
    protected Label RoleId;
    protected TextBox RoleTitle;
    protected Label AddTime;
    protected CheckBox IsAdmin;
    protected TreeView HouTaiTreeView;
    protected TreeView ManagerTreeView;
    protected Button Save;
    protected UpdatePanel ManagerRoleEditUpdatePanel;
}
