using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_Page
{
    protected Label Msg;
    protected Label MenuName;
    protected FCKeditor PageContent;
    protected Button UpDate;
}
