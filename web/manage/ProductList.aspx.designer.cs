using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;

public partial class manage_ProductList
{
    protected Label Msg;
    protected UpdatePanel MsgUpdatePanel;
    protected UpdatePanel ProductListUpdatePanel;
    protected UpdatePanel ProductSaveUpdatePanel;
    protected Label SearchMenuName;
    protected Label MenuName;
    protected HiddenField IsSearch;
    protected DropDownList SearchClassList;
    protected TextBox SearchKey;
    protected GridView ProductList;
    protected DropDownList ProductClassList;
    protected HiddenField AttributeNum;
    protected Label AttributeName0;
    protected TextBox Attribute0;
    protected TextBox AddTime;
    protected Button Save;
    protected Label SaveType;
    protected HiddenField EditId;
    protected TextBox ProductName;
    protected TextBox ProductNumber;
    protected TextBox Price;
    protected TextBox ProductShortContent;
    protected FCKeditor ProductContent;
    protected HiddenField PicSmall;
    protected HiddenField PicBig;
    protected HyperLink PicSmallHyperLink;
    protected HyperLink PicBigHyperLink;
    protected HtmlGenericControl PicSmallEditSpan;
    protected HtmlGenericControl PicBigEditSpan;
    protected CustomValidator PicSmallCustomValidator;
    protected CustomValidator PicBigCustomValidator;
    protected CustomValidator AttributeValidator;
}
