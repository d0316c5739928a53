#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///Controls_MemberControlMenu 的类
    ///</summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class Controls_MemberControlMenu : global::System.Web.UI.UserControl {
        
        /// <summary>
        ///SideMemberControlTitle 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label SideMemberControlTitle;
        
        /// <summary>
        ///EditLink 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.HyperLink EditLink;
        
        /// <summary>
        ///OrderLink 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.HyperLink OrderLink;
        
        /// <summary>
        ///MessageLink 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.HyperLink MessageLink;
        
        /// <summary>
        ///EditLinkButton 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.LinkButton EditLinkButton;
        
        /// <summary>
        ///Profile 属性。
        ///</summary>
        /// <remarks>
        ///自动生成的属性。
        ///</remarks>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        ///ApplicationInstance 属性。
        ///</summary>
        /// <remarks>
        ///自动生成的属性。
        ///</remarks>
        protected new global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Every member link carries the current language, so the target page keeps the visitor's
        /// language.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
            EditLink.NavigateUrl = "~/MemberEdit.aspx?Language=" + PelsaVio.Web.Website.GetLanguage();
            OrderLink.NavigateUrl = "~/MemberOrder.aspx?Language=" + PelsaVio.Web.Website.GetLanguage();
            MessageLink.NavigateUrl = "~/MemberMessage.aspx?Language=" + PelsaVio.Web.Website.GetLanguage();
        }
        
        /// <summary>
        /// The member is logged out before the redirect because Response.Redirect ends the request
        /// by default, and nothing after it runs.
        /// </summary>
        protected void EditLinkButton_Click(object sender, System.EventArgs e) {
            PelsaVio.Web.MemberLogin.Out();
            System.Web.HttpContext.Current.Response.Redirect(string.Format("~/Index.aspx?Language={0}", PelsaVio.Web.Website.GetLanguage()));
        }
    }
}

#pragma warning restore 1591
