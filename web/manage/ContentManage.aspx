<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Title="内容管理" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="PelsaVio.Data" %>
<%@ Import Namespace="PelsaVio.Web" %>
<script runat="server">
    // The admin pages of each menu kind (menu.Attributer 0-5): page, link text.
    static readonly string[][] KindPages = {
        new string[] { "Page.aspx", "单页内容", "PageChild.aspx", "子页面" },
        new string[] { "ArticleClass.aspx", "文章分类", "Article.aspx", "文章管理" },
        new string[] { "PicClass.aspx", "图片分类", "Pic.aspx", "图片管理" },
        new string[] { "Product.aspx", "产品属性", "ProductClass.aspx", "产品分类", "ProductList.aspx", "产品管理",
            "OrderList.aspx", "订单管理", "PaymentConfig.aspx", "支付方式", "DeliveryConfig.aspx", "配送方式" },
        new string[] { "Message.aspx", "留言设置", "MessageList.aspx", "留言管理" },
        new string[] { "JobConfig.aspx", "招聘设置", "JobList.aspx", "招聘管理", "ResumeList.aspx", "简历管理" }
    };

    protected void Page_Load(object sender, EventArgs e)
    {
        IDb db = new DbFactory().DriverDb();
        db.Open();
        DataTable menus = db.DataTable("MenuId,MenuName,Attributer,SiteLanguage", "menu", "", "OrderId,MenuId");
        db.Close();
        MenuList.DataSource = new DataView(menus, "SiteLanguage=" + ManageSiteInfo.SiteLanguage() + " AND Attributer<" + KindPages.Length, "", DataViewRowState.CurrentRows);
        MenuList.DataBind();
    }

    protected string Links(object menuId, object kind)
    {
        string[] pages = KindPages[(int)kind];
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        for (int i = 0; i < pages.Length; i += 2)
            html.AppendFormat(" <a href=\"{0}?MenuId={1}\">{2}</a>", pages[i], menuId, pages[i + 1]);
        return html.ToString();
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>内容管理</h3>
    <table>
        <asp:Repeater ID="MenuList" runat="server">
            <ItemTemplate>
                <tr><td><%# HttpUtility.HtmlEncode(Eval("MenuName")) %></td><td><%# Links(Eval("MenuId"), Eval("Attributer")) %></td></tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
