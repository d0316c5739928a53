// Stand-in for FredCK.FCKeditorV2.FCKeditor, the third-party rich-text editor control (FredCK.FCKeditorV2.dll).
// Renders a plain <textarea> whose Value round-trips on postback, plus LoadTemplate, which the job settings page calls.
// Only the members the pages and their markup use.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FredCK.FCKeditorV2
{
    public class FCKeditor : Control, IPostBackDataHandler
    {
        public string Value
        {
            get { return (string)ViewState["Value"] ?? ""; }
            set { ViewState["Value"] = value; }
        }

        public Unit Width { get; set; }
        public Unit Height { get; set; }
        public string ToolbarSet { get; set; }
        public string BasePath { get; set; }

        // Loads ~/App_Data/EditorTemplates/{name}.htm into Value.
        public void LoadTemplate(string name)
        {
            Value = File.ReadAllText(HttpContext.Current.Server.MapPath("~/App_Data/EditorTemplates/" + name + ".htm"), Encoding.UTF8);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Value)
            {
                return false;
            }
            Value = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<textarea name=\"{0}\" id=\"{1}\" rows=\"15\" cols=\"80\" style=\"width:{2};height:{3}\">",
                UniqueID, ClientID, Width.IsEmpty ? "100%" : Width.ToString(), Height.IsEmpty ? "200px" : Height.ToString());
            // A browser drops one newline right after <textarea>, so one is written to keep a leading newline of Value
            // (written as text: WriteLine would indent the value).
            writer.Write("\n");
            writer.Write(HttpUtility.HtmlEncode(Value));
            writer.Write("</textarea>");
        }
    }
}
