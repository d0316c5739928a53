using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_ProductClass
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel AddProductClassUpdatePanel;
    protected UpdatePanel ProductClassListUpdatePanel;
    protected GridView ProductClassList;
    protected DropDownList ClassList;
    protected TextBox ClassName;
    protected TextBox FileName;
    protected TextBox OrderId;
}
