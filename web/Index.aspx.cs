/*
 * Home page code-behind. It sets the UI culture and uses the culture folder's Index.master when
 * that file exists, or the Default folder's Index.master otherwise. It then sets the browser title
 * to the configured site title.
 */
namespace ASP {
    using System;
    
    
    /// <summary>
    /// Index 的类
    /// </summary>
    public class Index : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

        protected override void InitializeCulture() {
            UICulture = global::PelsaVio.Web.Website.GetUICulture();
        }

        /// <summary>
        /// Only two candidates are tried here, and the Default fallback is assigned without an
        /// existence check.
        /// </summary>
        private void Page_PreInit(object sender, EventArgs e) {
            string masterFile = string.Format("~/Master/{0}/Index.master", global::PelsaVio.Web.Website.GetUICulture());
            if (global::PelsaVio.Web.FSO.FileValid(Server.MapPath(masterFile))) {
                MasterPageFile = masterFile;
                return;
            }
            MasterPageFile = "~/Master/Default/Index.master";
        }

        protected void Page_Load(object sender, EventArgs e) {
            MaintainScrollPositionOnPostBack = true;
            this.Page.Title = global::PelsaVio.Web.Website.GetHtmlValue("WebsiteTitle");
        }

        /// <summary>
        /// Profile 属性。
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// ApplicationInstance 属性。
        /// </summary>
        protected new ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
    }
}
