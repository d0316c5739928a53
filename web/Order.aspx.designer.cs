using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Order
{
    protected string _strCMD;
    protected Button DeliverySubmitButton;
    protected HiddenField DeliverySubmitHiddenField;
    protected HiddenField OldDeliveryMoney;
    protected Repeater DeliveryRepeater;
    protected Repeater PaymentRepeater;
    protected GridView GoodsList;
    protected Label DeliveryMoney;
    protected Label Gross;
    protected TextBox ConsigneeName;
    protected TextBox ConsigneeEmail;
    protected TextBox ConsigneeTel;
    protected TextBox ConsigneeAddress;
    protected TextBox ConsigneePost;
    protected TextBox ConsigneeRemark;
    protected Label PlealseLogin;
    protected Panel NoLoginPanel;
    protected Panel LoginPanel;
    protected Panel OrderSendPanel;
}
