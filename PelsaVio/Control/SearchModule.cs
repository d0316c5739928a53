using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PelsaVio.Control
{
    /// <summary>
    /// The site search box: a key box and a button (text: resource SearchModule_SearchButton, also the box's default
    /// button for the Enter key) that sends the key to search.aspx?key=…&amp;Language=… of the front language.
    /// </summary>
    public class SearchModule : Panel, INamingContainer
    {
        TextBox key;

        public SearchModule()
        {
            DefaultButton = "SearchModuleButton";
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            key = new TextBox();
            key.ID = "SearchKey";
            Controls.Add(key);
            Button search = new Button();
            search.ID = "SearchModuleButton";
            search.Text = Convert.ToString(HttpContext.GetGlobalResourceObject("WebResourcesGlobal", "SearchModule_SearchButton"));
            search.CausesValidation = false;
            search.Click += Search_Click;
            Controls.Add(search);
        }

        public override ControlCollection Controls
        {
            get
            {
                EnsureChildControls();
                return base.Controls;
            }
        }

        void Search_Click(object sender, EventArgs e)
        {
            Page.Response.Redirect(string.Format("~/search.aspx?key={0}&Language={1}", HttpUtility.UrlEncode(key.Text.Trim()), PelsaVio.Web.Website.GetLanguage()), true);
        }
    }
}
