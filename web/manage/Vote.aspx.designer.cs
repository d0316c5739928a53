using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_Vote
{
    protected Label Msg;
    protected Button Save;
    protected GridView VoteList;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel VoteListUpdatePanel;
    protected UpdatePanel VoteSaveUpdatePanel;
    protected Literal SaveType;
    protected HiddenField EditId;
    protected TextBox VoteTitle;
    protected RadioButtonList TypeList;
    protected RadioButtonList LockedList;
    protected TextBox LabelStr;
    protected TextBox ValueStr;
}
