using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_Article
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected Label MenuName;
    protected Label SearchMenuName;
    protected DropDownList ArticleClassList;
    protected DropDownList SearchClassList;
    protected TextBox SearchKey;
    protected HiddenField IsSearch;
    protected GridView ArticleList;
    protected UpdatePanel ArticleListUpdatePanel;
    protected UpdatePanel ArticleSaveUpdatePanel;
    protected Label SaveType;
    protected Button Save;
    protected TextBox ArticleTitle;
    protected TextBox Author;
    protected TextBox AddTime;
    protected FCKeditor ArticleContent;
    protected HiddenField EditId;
}
