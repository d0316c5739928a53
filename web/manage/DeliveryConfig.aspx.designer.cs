using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_DeliveryConfig
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel DeliveryListUpdatePanel;
    protected UpdatePanel DeliverySaveUpdatePanel;
    protected GridView DeliveryList;
    protected Literal SaveType;
    protected HiddenField EditId;
    protected TextBox DeliveryName;
    protected TextBox DeliveryMoney;
    protected FCKeditor DeliveryContent;
    protected Button Save;
}
