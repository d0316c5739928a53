using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_MessageList
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel MessageListUpdatePanel;
    protected UpdatePanel MessageSaveUpdatePanel;
    protected Label MenuName;
    protected Label MenuName1;
    protected HiddenField IsSearch;
    protected DropDownList IsAnswerList;
    protected TextBox MessageTitleKey;
    protected GridView MessageList;
    protected Panel MessageEditPanel;
    protected HiddenField EditId;
    protected LinkButton AuditingLinkButton;
    protected LinkButton NoAuditingLinkButton;
    protected Button Edit;
    protected Label IsAuditingLabe;
    protected Label IsAnswerLabe;
    protected HyperLink MemberHyperLink;
    protected HiddenField FieldNum;
    protected Label FieldName0;
    protected Label Field0;
    protected Label ShowMessageId;
    protected Label MessageTitle;
    protected Label AddTime;
    protected Label AddIp;
    protected FCKeditor MessageContent;
    protected FCKeditor Answer;
}
