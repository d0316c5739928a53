/*
 * Accepts one image upload for a signed-in manager. A validator limits the file extension. The
 * click handler then builds a target under the upload root, either from the thisPath query value
 * or from the current menu id and the type query value, and both forms end in a random file name.
 * The resolved disk path must lie inside the upload root before the file is saved. Afterwards the
 * form is hidden and a client UpLoadOk call reports the type and the saved path.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Web;
public partial class Manage_UpLoad : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ManagerLogin.Validate()) { ManagerLogin.Out(); }
    }
    protected void PicCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
        if (PicUpLoad.HasFile)
        {
                string ext = FSO.GetExtension(PicUpLoad.FileName);
                string extList = ".jpg|.gif|.png|.bmp";
                // The error text is set even when the check succeeds, but it only appears when
                // IsValid is false.
                args.IsValid = FSO.ExtensionValid(ext, extList);
                PicCustomValidator.ErrorMessage = "图片格式错误，应为：" + extList;
        }
        else
        {
            PicCustomValidator.ErrorMessage = "路径选择错误！";
            args.IsValid = false;
        }
    }
    protected void UploadBt_Click(object sender, EventArgs e)
    {
        if (IsValid)
        {
            string uploadPath = null;

            string type = Request.QueryString["type"];
            //获取上传下来的自定义路径
            string thisPath = Request.QueryString["thisPath"];
            if (thisPath != null && thisPath != "")
            {
                uploadPath = string.Format("{0}{1}/{2}", FSO.GetUploadPath(), thisPath, FSO.RandomFileName(PicUpLoad.FileName));
            }
            else
            {
                string menuIds = ManageSiteInfo.GetMenuId();
                //菜单信息
                if (menuIds == null || Request.QueryString["type"] == null)
                {
                    //菜单身份无效 则退出系统
                    ManagerLogin.Out();
                    return;
                }
                // Placeholder 3 is the type and placeholder 2 the random name, so the order is
                // root, menu id, type, name. For example, menu id 12 and type news give the root +
                // "12/news/" + the generated name.
                uploadPath = string.Format("{0}{1}/{3}/{2}", FSO.GetUploadPath(), menuIds, FSO.RandomFileName(PicUpLoad.FileName), type);
            }
            
           string serverPath = Server.MapPath(uploadPath);
           string uploadRoot = Server.MapPath(FSO.GetUploadPath());
           if (!IsInsideFolder(serverPath, uploadRoot))
           {
               return;
           }

        
             FSO.PathExists(serverPath);

            PicUpLoad.SaveAs(serverPath);
                         
            UpLoadMsg.Visible = true;
            PicUpLoad.Visible = false;
            UploadBt.Visible = false;

            ClientScriptManager cs = this.Page.ClientScript; //使用ClientScriptManager向客户端注册脚本
            // Both values are JavaScript-string encoded, so quotes or backslashes in them cannot
            // break out of the quoted arguments.
            string script = string.Format("UpLoadOk('{0}','{1}')", HttpUtility.JavaScriptStringEncode(type), HttpUtility.JavaScriptStringEncode(uploadPath));
            cs.RegisterStartupScript(this.GetType(), "topOk", script, true);
        } 
    }
    private static bool IsInsideFolder(string path, string folder)
    {
        string fullPath = Path.GetFullPath(path);
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
}
