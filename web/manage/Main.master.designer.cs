using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_Main
{
    protected Label UserNameMessage;
    protected HiddenField MangerRoleId;
    protected HiddenField IsAdmin;
    protected ScriptManager MasterScriptManager;
    protected DropDownList SiteLanguageList;
    protected Label SiteLanguageStr;
    protected Image LogoImg;
    protected HyperLink SrLink;
    protected Literal CopyRight;
    protected Button ClearCacheButton;
    protected LinkButton LoginOut;
}
