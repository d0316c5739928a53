using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_Member
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected HiddenField IsSearch;
    protected TextBox MemberNameKey;
    protected Button Search;
    protected GridView MemberList;
    protected UpdatePanel MemberListUpdatePanel;
    protected Panel MemberEditPanel;
    protected HiddenField EditId;
    protected HiddenField TempPassword;
    protected Label ShowMemberId;
    protected TextBox MemberName;
    protected TextBox PassWord;
    protected TextBox FullName;
    protected RadioButtonList Sex;
    protected TextBox Email;
    protected TextBox Tel;
    protected TextBox Fax;
    protected TextBox Address;
    protected TextBox QQ;
    protected TextBox Msn;
    protected Label RegTime;
    protected Label RegIp;
    protected RadioButtonList RoleList;
    protected Button Save;
    protected UpdatePanel MemberSaveUpdatePanel;
}
