using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_CustomTag
{
    protected Label Msg;
    protected Button Save;
    protected HiddenField IsSearch;
    protected TextBox CustomTagNameKey;
    protected GridView CustomTagList;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel CustomTagListUpdatePanel;
    protected UpdatePanel CustomTagSaveUpdatePanel;
    protected Literal SaveType;
    protected HiddenField EditId;
    protected TextBox CustomTagName;
    protected TextBox CustomTagRemark;
    protected FCKeditor CustomTagContent;
}
