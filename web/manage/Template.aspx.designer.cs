using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_Template
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected HiddenField PostMangerName;
    protected GridView TemplateList;
}
