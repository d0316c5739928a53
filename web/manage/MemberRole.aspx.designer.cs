using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_MemberRole
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected TextBox AddRoleTitle;
    protected Button AddClass;
    protected GridView MemberRoleList;
    protected UpdatePanel MemberRoleListUpdatePanel;
    protected Panel MemberRoleEditPanel;
    protected HiddenField EditId;
    protected Label RoleId;
    protected TextBox RoleTitle;
    protected Label AddTime;
    protected TreeView MemberTreeView;
    protected Button Save;
    protected UpdatePanel MemberRoleEditUpdatePanel;
}
