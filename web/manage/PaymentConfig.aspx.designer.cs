using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_PaymentConfig
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel PaymentListUpdatePanel;
    protected UpdatePanel PaymentSaveUpdatePanel;
    protected GridView PaymentList;
    protected Literal SaveType;
    protected HiddenField EditId;
    protected TextBox PaymentName;
    protected FCKeditor PaymentContent;
    protected Button Save;
}
