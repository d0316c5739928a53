using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_JobConfig
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected Label MenuName;
    protected FCKeditor JobContentTemplate;
    protected FCKeditor ResumeContentTemplate;
    protected Button Save;
}
