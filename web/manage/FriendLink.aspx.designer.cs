using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class manage_FriendLink
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected Button Save;
    protected Literal SaveType;
    protected GridView FriendLinkList;
    protected UpdatePanel FriendLinkListUpdatePanel;
    protected UpdatePanel FriendLinkSaveUpdatePanel;
    protected TextBox FriendLinkTitle;
    protected RadioButtonList TypeList;
    protected TextBox Url;
    protected TextBox friendLinkDescribe;
    protected HiddenField PicLogo;
    protected HyperLink PicLogoHyperLink;
    protected HtmlGenericControl PicLogoEditSpan;
    protected CustomValidator PicLogoCustomValidator;
    protected HiddenField EditId;
}
