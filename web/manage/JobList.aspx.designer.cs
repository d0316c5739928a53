using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_JobList
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel JobListUpdatePanel;
    protected UpdatePanel JobSaveUpdatePanel;
    protected Label MenuName;
    protected Label SearchMenuName;
    protected HiddenField IsSearch;
    protected TextBox SearchKey;
    protected GridView JobList;
    protected Label SaveType;
    protected HiddenField EditId;
    protected TextBox JobTitle;
    protected TextBox StartTime;
    protected TextBox EndTime;
    protected FCKeditor JobContent;
    protected Button Save;
}
