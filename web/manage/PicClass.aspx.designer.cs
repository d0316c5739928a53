using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_PicClass
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected GridView PicClassList;
    protected UpdatePanel PicClassListUpdatePanel;
    protected DropDownList ClassList;
    protected TextBox ClassName;
    protected TextBox FileName;
    protected TextBox OrderId;
    protected UpdatePanel AddPicClassUpdatePanel;
}
