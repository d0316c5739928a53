using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_MemberAgreement
{
    protected Label Msg;
    protected Button Save;
    protected DropDownList GuestRoleIdList;
    protected DropDownList RegMemberRoleIdList;
    protected FCKeditor AgreementContent;
}
