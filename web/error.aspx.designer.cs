#pragma warning disable 1591

/// <summary>
///error 的控件声明。
/// </summary>
public partial class error {
    
    /// <summary>
    /// form1 控件。
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

#pragma warning restore 1591
