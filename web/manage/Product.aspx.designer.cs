using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_Product
{
    protected Label Msg;
    protected Label MenuName;
    protected HiddenField ProductConfigId;
    protected DropDownList AttributeNum;
    protected TextBox Attribute0;
    protected Button Save;
    protected UpdatePanel MsgUpdatePanel;
}
