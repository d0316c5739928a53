#pragma warning disable 1591

    
    
    /// <summary>
    ///manage_Menu 的相关声明。
    ///</summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    public partial class manage_Menu {
        
        /// <summary>
        ///网页声明的对象。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.Profile.DefaultProfile Profile {
            // Profile is typed by casting the request's profile, so it assumes the site's profile
            // is the default profile class; a custom profile type configured elsewhere would make
            // this cast throw.
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        ///MsgUpdatePanel 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.UpdatePanel MsgUpdatePanel;
        
        /// <summary>
        ///Msg 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label Msg;
        
        /// <summary>
        ///TitlePanel 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Panel TitlePanel;
        
        /// <summary>
        ///OkBt 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Button OkBt;
        
        /// <summary>
        ///CancelBt 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Button CancelBt;
        
        /// <summary>
        ///MpePanel 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Panel MpePanel;
        
        /// <summary>
        ///MenuList 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.GridView MenuList;
        
        /// <summary>
        ///MenuListUpdatePanel 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.UpdatePanel MenuListUpdatePanel;
        
        /// <summary>
        ///ApplicationInstance 属性。
        ///</summary>
        /// <remarks>
        ///自动生成的属性。
        ///</remarks>
        protected new ASP.global_asax ApplicationInstance {
            // ApplicationInstance is narrowed to the site's global application class so page code
            // can reach its members without casting; the cast fails if the request runs under a
            // different application type.
            get {
                // The returned object is the one serving the current request, so nothing read from
                // it should be cached across requests.
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        ///MenuName 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.TextBox MenuName;
        
        /// <summary>
        ///MenuNameValidator1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator MenuNameValidator1;
        
        /// <summary>
        ///FileName 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.TextBox FileName;
        
        /// <summary>
        ///FileNameRequiredFieldValidator 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator FileNameRequiredFieldValidator;
        
        /// <summary>
        ///RegularExpressionValidator1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        
        /// <summary>
        ///FileNameCustomValidator 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.CustomValidator FileNameCustomValidator;
        
        /// <summary>
        ///OrderId 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.TextBox OrderId;
        
        /// <summary>
        ///RequiredFieldValidator2 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        
        /// <summary>
        ///RegularExpressionValidator2 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        
        /// <summary>
        ///LocationList 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RadioButtonList LocationList;
        
        /// <summary>
        ///LocationValidator 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator LocationValidator;
        
        /// <summary>
        ///AttributerList 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RadioButtonList AttributerList;
        
        /// <summary>
        ///AttributerValidator 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator AttributerValidator;
        
        /// <summary>
        ///MenuHrefLanguage 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Literal MenuHrefLanguage;
        
        /// <summary>
        ///Href 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.TextBox Href;
        
        /// <summary>
        ///Encrypt 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RadioButtonList Encrypt;
        
        /// <summary>
        ///Show 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RadioButtonList Show;
        
        /// <summary>
        ///TargetList 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RadioButtonList TargetList;
        
        /// <summary>
        ///Add 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Button Add;
        
        /// <summary>
        ///MenuAddUpdatePanel 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.UpdatePanel MenuAddUpdatePanel;
    }
