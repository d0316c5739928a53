using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_ResumeList
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel ResumeListUpdatePanel;
    protected UpdatePanel ResumeSaveUpdatePanel;
    protected Label MenuName;
    protected Label MenuName1;
    protected HiddenField IsSearch;
    protected TextBox ResumeTitleKey;
    protected GridView ResumeList;
    protected Panel ResumeEditPanel;
    protected HiddenField EditId;
    protected Label ShowResumeId;
    protected Label JobTitle;
    protected Label FullName;
    protected Label AddTime;
    protected FCKeditor ResumeContent;
    protected TextBox Remark;
}
