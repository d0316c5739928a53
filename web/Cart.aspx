<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.Cart" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title><asp:Literal runat="server" Text="<%$ Resources:CartTtitle.Text %>" /></title>
</head>
<body>
    <form id="form1" runat="server">
    <h2><asp:Literal ID="CartTtitle" runat="server" Text="<%$ Resources:CartTtitle.Text %>" /></h2>
    <asp:GridView ID="GoodsList" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductId" CssClass="goodsList"
        OnRowUpdating="GoodsList_RowUpdating" OnRowDeleting="GoodsList_RowDeleting" OnRowCommand="GoodsList_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="<%$ Resources:ProductNameText %>">
                <ItemTemplate><a href="productDetail.aspx?FileName=<%# Eval("FileName") %>&amp;Id=<%# Eval("ProductId") %>&amp;Language=<%# PelsaVio.Web.Website.GetLanguage() %>" target="_blank"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("ProductName"))) %></a></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="ProductNumber" HeaderText="<%$ Resources:ProductNumberText %>" />
            <asp:TemplateField HeaderText="<%$ Resources:PriceText %>">
                <ItemTemplate><%# _moneyUnit %><%# Convert.ToSingle(Eval("Price")).ToString("0.00") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="<%$ Resources:GoodsNumText %>">
                <ItemTemplate><asp:TextBox ID="GoodsNum" runat="server" Columns="4" Text='<%# PelsaVio.Web.CartObj.GetGoodsNum(Eval("ProductId").ToString()) %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="<%$ Resources:UpdateButtonText %>" />
                    <asp:Button ID="DeleteButton" runat="server" CommandName="Delete" Text="<%$ Resources:DeleteButtonText %>" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
        <EmptyDataTemplate><asp:Literal runat="server" Text="<%$ Resources:EmptyText %>" /></EmptyDataTemplate>
    </asp:GridView>
    <p><asp:Label ID="Gross" runat="server" /></p>
    <p>
        <asp:Button ID="ExitButton" runat="server" Text="<%$ Resources:ExitButtonText %>" OnClientClick="window.close();return false;" />
        <asp:Button ID="CharButton" runat="server" Text="<%$ Resources:CharButtonText %>" OnClick="CharButton_Click" />
        <asp:Button ID="NextButton" runat="server" Text="<%$ Resources:NextButtonText %>" />
    </p>
    </form>
</body>
</html>
