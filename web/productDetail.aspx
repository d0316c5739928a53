<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProductDetail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <shanRui:SideMenu ID="PageSideMenu" runat="server" CssClass="sideMenu" />
    <div class="cart">
        <asp:Label ID="GoodsCountLabel" runat="server" Text="<%$ Resources:GoodsCountLabel.Text %>" /><asp:Label ID="GoodsCount" runat="server" /><asp:Label ID="GoodsCountUnit" runat="server" Text="<%$ Resources:GoodsCountUnit.Text %>" />
        <asp:Label ID="GrossLabel" runat="server" Text="<%$ Resources:GrossLabel.Text %>" /><asp:Label ID="Gross" runat="server" />
        <asp:Button ID="ShowCartBt" runat="server" Text="<%$ Resources:ShowCartBt.Text %>" />
    </div>
    <asp:Panel ID="LoginPanel" runat="server">
        <h2><asp:Label ID="ProductTitle" runat="server" /></h2>
        <div class="bigImage"><asp:Image ID="BigImage" runat="server" /></div>
        <div class="productInfo">
            <div><asp:Label ID="ClassNameLabel" runat="server" Text="<%$ Resources:ClassNameLabel.Text %>" /><asp:Label ID="ClassName" runat="server" /></div>
            <div><asp:Label ID="ProductNumberLabel" runat="server" Text="<%$ Resources:ProductNumberLabel.Text %>" /><asp:Label ID="ProductNumber" runat="server" /></div>
            <asp:Literal ID="Attribute1Literal" runat="server" />
            <div><asp:Label ID="PriceLabel" runat="server" Text="<%$ Resources:PriceLabel.Text %>" /><asp:Label ID="Price" runat="server" /></div>
            <div><asp:Label ID="ProductShortContentLabel" runat="server" Text="<%$ Resources:ProductShortContentLabel.Text %>" /><asp:Label ID="ProductShortContent" runat="server" /></div>
            <asp:Button ID="CartButton" runat="server" Text="<%$ Resources:CartButton.Text %>" />
        </div>
        <div class="productContent"><asp:Literal ID="ProductContent" runat="server" /></div>
    </asp:Panel>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
</asp:Content>
