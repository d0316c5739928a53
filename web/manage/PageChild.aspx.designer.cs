using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_PageChild
{
    protected Label Msg;
    protected GridView PageList;
    protected DropDownList ParentIdList;
    protected HiddenField EditId;
    protected FCKeditor PageContent;
    protected TextBox PageTitle;
    protected TextBox FileName;
    protected TextBox OrderId;
    protected Label SaveType;
    protected Button Save;
    protected UpdatePanel MenuSaveUpdatePanel;
    protected UpdatePanel PageListUpdatePanel;
    protected UpdatePanel MsgUpdatePanel;
}
