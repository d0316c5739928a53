using System.Web.UI.WebControls;

public partial class Manage_UpLoad
{
    protected FileUpload PicUpLoad;
    protected CustomValidator PicCustomValidator;
    protected Button UploadBt;
    protected Label UpLoadMsg;
}
