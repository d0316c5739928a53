using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

public partial class manage_Message
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected HiddenField MessageConfigId;
    protected DropDownList FieldNum;
    protected DropDownList Secrecy;
    protected TextBox Field0;
    protected CheckBox Required0;
    protected TextBox RegularExpression0;
    protected RadioButtonList RadioButtonList0;
    protected PopupControlExtender PopupControlExtender0;
    protected Label MenuName;
    protected Button Save;
}
