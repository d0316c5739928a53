#pragma warning disable 1591

/// <summary>
///Message 的控件声明。
/// </summary>
/// <remarks>
/// 自动生成的字段。
/// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
/// </remarks>
public partial class Message {
    
    /// <summary>
    /// SideMenuTitle 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label SideMenuTitle;
    
    /// <summary>
    /// AddMessage 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HyperLink AddMessage;
    
    /// <summary>
    /// MessageList 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HyperLink MessageList;
    
    /// <summary>
    /// MessageListLi 控件。
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl MessageListLi;
    
    /// <summary>
    /// SiteMapPath 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal SiteMapPath;
    
    /// <summary>
    /// PlealseLogin 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label PlealseLogin;
    
    /// <summary>
    /// MemberLogin1 控件。
    /// </summary>
    protected global::PelsaVio.Control.MemberLogin MemberLogin1;
    
    /// <summary>
    /// NoLoginPanel 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel NoLoginPanel;
    
    /// <summary>
    /// PageMainContentTitle 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal PageMainContentTitle;
    
    /// <summary>
    /// RequiredLabel1 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label RequiredLabel1;
    
    /// <summary>
    /// MessageTitleLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal MessageTitleLiteral;
    
    /// <summary>
    /// MessageTitle 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox MessageTitle;
    
    /// <summary>
    /// MessageTitleRequired 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator MessageTitleRequired;
    
    /// <summary>
    /// RequiredLabel2 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label RequiredLabel2;
    
    /// <summary>
    /// MessageContentLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal MessageContentLiteral;
    
    /// <summary>
    /// MessageContent 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox MessageContent;
    
    /// <summary>
    /// MessageContentRequired 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator MessageContentRequired;
    
    /// <summary>
    /// FieldNum 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField FieldNum;
    
    /// <summary>
    /// MenuId 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField MenuId;
    
    /// <summary>
    /// IsMessageSubmit 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField IsMessageSubmit;
    
    /// <summary>
    /// SubmitButton 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Button SubmitButton;
    
    /// <summary>
    /// MessageTable 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Table MessageTable;
    
    /// <summary>
    /// LoginPanel 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel LoginPanel;
    
    /// <summary>
    /// SendMsgLiteral 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal SendMsgLiteral;
    
    /// <summary>
    /// MessageSendPanel 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel MessageSendPanel;
}

#pragma warning restore 1591
