using System.Web.UI.WebControls;

public partial class manage_MenuConfig
{
    protected Label Msg;
    protected Button Save;
    protected TextBox ArticlePageSize;
    protected TextBox ArticleDateTimeFormat;
    protected TextBox PicRowNum;
    protected TextBox PicColumnsNum;
    protected TextBox PicListWidth;
    protected TextBox PicListHeight;
    protected TextBox PicListTitleLength;
    protected TextBox PicListShortContentLength;
    protected TextBox PicDetailWidth;
    protected TextBox PicDetailHeight;
    protected TextBox ProductRowNum;
    protected TextBox ProductColumnsNum;
    protected TextBox ProductListWidth;
    protected TextBox ProductListHeight;
    protected TextBox ProductListTitleLength;
    protected TextBox ProductListShortContentLength;
    protected TextBox ProductDetailWidth;
    protected TextBox ProductDetailHeight;
    protected TextBox MoneyUnit;
    protected TextBox MessageRowNum;
    protected TextBox JobRowNum;
    protected TextBox JobDateTimeFormat;
}
