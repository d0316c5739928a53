using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_Notice
{
    protected Label Msg;
    protected Button Save;
    protected HiddenField IsSearch;
    protected TextBox NoticeTitleKey;
    protected GridView NoticeList;
    protected TextBox AddTime;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel NoticeListUpdatePanel;
    protected UpdatePanel NoticeSaveUpdatePanel;
    protected Literal SaveType;
    protected HiddenField EditId;
    protected TextBox NoticeTitle;
    protected FCKeditor NoticeContent;
}
