<%@ Page Language="C#" AutoEventWireup="true" Inherits="Product" %>
<script runat="server">
    protected string Cut(object text, int length)
    {
        string s = Convert.ToString(text);
        return s.Length > length ? s.Substring(0, length) : s;
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <shanRui:SideMenu ID="PageSideMenu" runat="server" CssClass="sideMenu" />
    <h2><asp:Literal ID="PageMainContentTitle" runat="server" /></h2>
    <div class="cart">
        <asp:Literal ID="GoodsCountText" runat="server" Text="<%$ Resources:GoodsCountLabel.Text %>" /><asp:Label ID="GoodsCount" runat="server" /><asp:Literal ID="GoodsCountUnitText" runat="server" Text="<%$ Resources:GoodsCountUnit.Text %>" />
        <asp:Literal ID="GrossText" runat="server" Text="<%$ Resources:GrossLabel.Text %>" /><asp:Label ID="Gross" runat="server" />
        <asp:Button ID="ShowCartBt" runat="server" Text="<%$ Resources:ShowCartBt.Text %>" />
    </div>
    <asp:Panel ID="LoginPanel" runat="server">
        <asp:DataList ID="ProductList" runat="server" RepeatDirection="Horizontal" CssClass="productList">
            <ItemTemplate>
                <a href="productDetail.aspx?FileName=<%# Eval("FileName") %>&amp;Language=<%# PelsaVio.Web.Website.GetLanguage() %>&amp;Id=<%# Eval("ProductId") %>"><img src="<%# Eval("PicPathSmall") %>" width="<%# _width %>" height="<%# _height %>" alt="" /><br /><%# Cut(Eval("ProductName"), _titleLength) %></a>
                <br /><%# Eval("ProductNumber") %>
                <br /><%# _moneyUnit %><%# Eval("Price", "{0:0.00}") %>
                <br /><%# Cut(Eval("ProductShortContent"), _shortContentLength) %>
            </ItemTemplate>
        </asp:DataList>
        <webdiyer:AspNetPager ID="ProductListPager" runat="server" UrlPaging="true" OnPageChanged="ProductListPager_PageChanged" OnPageChanging="ProductListPager_PageChanging" />
    </asp:Panel>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
</asp:Content>
