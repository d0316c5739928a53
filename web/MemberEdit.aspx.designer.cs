#pragma warning disable 1591

/// <summary>
///MemberEdit 的控件声明。
/// </summary>
public partial class MemberEdit {
    
    /// <summary>
    /// MemberControlMenu1 控件。
    /// </summary>
    protected global::ASP.Controls_MemberControlMenu MemberControlMenu1;
    
    /// <summary>
    /// SiteMapPath 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal SiteMapPath;
    
    /// <summary>
    /// Message 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Message;
    
    /// <summary>
    /// RequiredLabel 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label RequiredLabel;
    
    /// <summary>
    /// MemberNameLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal MemberNameLiteral;
    
    /// <summary>
    /// MemberName 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal MemberName;
    
    /// <summary>
    /// Label1 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label1;
    
    /// <summary>
    /// PasswordLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal PasswordLiteral;
    
    /// <summary>
    /// Password 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox Password;
    
    /// <summary>
    /// PasswordRegularExpression 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RegularExpressionValidator PasswordRegularExpression;
    
    /// <summary>
    /// PasswordExplainLabel 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label PasswordExplainLabel;
    
    /// <summary>
    /// TempPassword 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField TempPassword;
    
    /// <summary>
    /// Label3 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label3;
    
    /// <summary>
    /// FullNameLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal FullNameLiteral;
    
    /// <summary>
    /// FullName 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox FullName;
    
    /// <summary>
    /// FullNameRequired 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator FullNameRequired;
    
    /// <summary>
    /// Label4 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label4;
    
    /// <summary>
    /// SexLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal SexLiteral;
    
    /// <summary>
    /// SexList 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RadioButtonList SexList;
    
    /// <summary>
    /// Label5 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label5;
    
    /// <summary>
    /// EmailLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal EmailLiteral;
    
    /// <summary>
    /// Email 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox Email;
    
    /// <summary>
    /// EmailRequired 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator EmailRequired;
    
    /// <summary>
    /// EmailRegularExpression 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RegularExpressionValidator EmailRegularExpression;
    
    /// <summary>
    /// Label6 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label6;
    
    /// <summary>
    /// TelLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal TelLiteral;
    
    /// <summary>
    /// Tel 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox Tel;
    
    /// <summary>
    /// TelRequired 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator TelRequired;
    
    /// <summary>
    /// FaxLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal FaxLiteral;
    
    /// <summary>
    /// Fax 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox Fax;
    
    /// <summary>
    /// Label8 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label8;
    
    /// <summary>
    /// AddressLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal AddressLiteral;
    
    /// <summary>
    /// Address 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox Address;
    
    /// <summary>
    /// AddressRequired 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator AddressRequired;
    
    /// <summary>
    /// QQLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal QQLiteral;
    
    /// <summary>
    /// QQ 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox QQ;
    
    /// <summary>
    /// MsnLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal MsnLiteral;
    
    /// <summary>
    /// Msn 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox Msn;
    
    /// <summary>
    /// SaveButton 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Button SaveButton;
}

#pragma warning restore 1591
