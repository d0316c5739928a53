using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_OrderList
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel OrderListUpdatePanel;
    protected UpdatePanel OrderSaveUpdatePanel;
    protected Label MenuName;
    protected HiddenField IsSearch;
    protected DropDownList PurchaserStateList;
    protected DropDownList BargainorStateList;
    protected TextBox OrderNumKey;
    protected GridView OrderList;
    protected Panel OrderDisposalPanel;
    protected HiddenField EditId;
    protected Button Button0;
    protected Button Button1;
    protected Button Button2;
    protected Button Button3;
    protected Label OrderId;
    protected Label OrderNum;
    protected Label OrderNum1;
    protected Label State;
    protected Label AddTime;
    protected Label AddIP;
    protected Label TotalPrices;
    protected Label ConsigneeName;
    protected Label ConsigneeEmail;
    protected Label ConsigneeTel;
    protected Label ConsigneeAddress;
    protected Label ConsigneePost;
    protected Label ConsigneeRemark;
    protected Label DeliveryName;
    protected Label DeliveryMoney;
    protected Literal DeliveryContent;
    protected Label PaymentName;
    protected Literal PaymentContent;
    protected GridView GoodsList;
}
