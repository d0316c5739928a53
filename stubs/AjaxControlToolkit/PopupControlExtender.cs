// Stand-in for AjaxControlToolkit.PopupControlExtender from the third-party AjaxControlToolkit.dll.
// Renders nothing (no popup script: the popup panel shows in place); Commit writes the chosen value into the
// target text box on the server, as the admin message-form page needs. Only the members the page uses.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class PopupControlExtender : Control
    {
        public string TargetControlID { get; set; }
        public string PopupControlID { get; set; }
        public string Position { get; set; }

        public void Commit(string result)
        {
            ITextControl target = NamingContainer.FindControl(TargetControlID) as ITextControl;
            if (target != null)
            {
                target.Text = result;
            }
        }

        public void Cancel()
        {
        }
    }
}
