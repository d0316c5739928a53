<%@ Control Language="C#" AutoEventWireup="true" Inherits="ASP.Controls_ProductModule" %>
<script runat="server">
    protected string Cut(object text, int length)
    {
        string s = Convert.ToString(text);
        return s.Length > length ? s.Substring(0, length) : s;
    }
</script>
<asp:DataList ID="ProductList" runat="server" RepeatDirection="Horizontal">
    <ItemTemplate>
        <a href="productDetail.aspx?FileName=<%# Eval("FileName") %>&amp;Language=<%# PelsaVio.Web.Website.GetLanguage() %>&amp;Id=<%# Eval("ProductId") %>"><img src="<%# Eval("PicPathSmall") %>" width="<%# _width %>" height="<%# _height %>" alt="" /><br /><%# Cut(Eval("ProductName"), _titleLength) %></a>
        <asp:PlaceHolder ID="ClassNameHolder" runat="server" Visible="<%# _showClassName %>"><br /><%# Eval("ClassName") %></asp:PlaceHolder>
        <asp:PlaceHolder ID="ProductNumberHolder" runat="server" Visible="<%# _showProductNumber %>"><br /><%# Eval("ProductNumber") %></asp:PlaceHolder>
        <asp:PlaceHolder ID="PriceHolder" runat="server" Visible="<%# _showPrice %>"><br /><%# _moneyUnit %><%# Eval("Price", "{0:0.00}") %></asp:PlaceHolder>
        <asp:PlaceHolder ID="ShortContentHolder" runat="server" Visible="<%# _showShortContent %>"><br /><%# Cut(Eval("ProductShortContent"), _shortContentLength) %></asp:PlaceHolder>
    </ItemTemplate>
</asp:DataList>
