using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_LogList
{
    protected Label Msg;
    protected GridView LogList;
    protected UpdatePanel MsgUpdatePanel;
}
