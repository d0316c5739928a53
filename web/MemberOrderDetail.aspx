<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.MemberOrderDetail" %>
<%@ Register Src="~/Controls/MemberControlMenu.ascx" TagPrefix="uc" TagName="MemberControlMenu" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" Text="<%$ Resources:WebResourcesGlobal, PlealseLoginText %>" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <div class="sideMenu"><uc:MemberControlMenu ID="MemberControlMenu1" runat="server" /></div>
        <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
        <p><asp:Label ID="Message" runat="server" CssClass="msg" /></p>
        <asp:HiddenField ID="OrderId" runat="server" />
        <h3><asp:Literal ID="OrderInfo" runat="server" Text="<%$ Resources:OrderInfo.Text %>" /></h3>
        <table class="orderInfo">
            <tr><td><asp:Literal ID="OrderNumLiteral" runat="server" Text="<%$ Resources:OrderNumLiteral.Text %>" /></td><td><asp:Literal ID="OrderNum" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="StateLiteral" runat="server" Text="<%$ Resources:StateLiteral.Text %>" /></td><td><asp:Literal ID="State" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="AddTimeLiteral" runat="server" Text="<%$ Resources:AddTimeLiteral.Text %>" /></td><td><asp:Literal ID="AddTime" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="TotalPricesLiteral" runat="server" Text="<%$ Resources:TotalPricesLiteral.Text %>" /></td><td><asp:Literal ID="TotalPrices" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="DeliveryLiteral" runat="server" Text="<%$ Resources:DeliveryLiteral.Text %>" /></td>
                <td><asp:Literal ID="DeliveryName" runat="server" /> <asp:Label ID="DeliveryMoneyLabel" runat="server" Text="<%$ Resources:DeliveryMoneyLabel.Text %>" /><asp:Label ID="DeliveryMoney" runat="server" />
                    <div><asp:Literal ID="DeliveryContent" runat="server" /></div></td></tr>
            <tr><td><asp:Literal ID="PaymentLiteral" runat="server" Text="<%$ Resources:PaymentLiteral.Text %>" /></td>
                <td><asp:Literal ID="PaymentName" runat="server" /><div><asp:Literal ID="PaymentContent" runat="server" /></div></td></tr>
            <tr><td><asp:Literal ID="ControlLiteral" runat="server" Text="<%$ Resources:ControlLiteral.Text %>" /></td>
                <td><asp:Button ID="ControlButton1" runat="server" Text="<%$ Resources:ControlButton1.Text %>" OnClick="ControlButton1_Click" />
                    <asp:Button ID="ControlButton2" runat="server" Text="<%$ Resources:ControlButton2.Text %>" OnClick="ControlButton2_Click" />
                    <asp:Button ID="ControlButton0" runat="server" Text="<%$ Resources:ControlButton0.Text %>" OnClick="ControlButton0_Click" OnClientClick="<%$ Resources:ControlButton0.OnClientClick %>" /></td></tr>
        </table>
        <h3><asp:Literal ID="MerchandiseInfo" runat="server" Text="<%$ Resources:MerchandiseInfo.Text %>" /></h3>
        <asp:GridView ID="GoodsList" runat="server" AutoGenerateColumns="false" CssClass="goodsList">
            <Columns>
                <asp:BoundField DataField="ProductName" HeaderText="<%$ Resources:ProductNameText %>" />
                <asp:BoundField DataField="ProductNumber" HeaderText="<%$ Resources:ProductNumberText %>" />
                <asp:BoundField DataField="Price" HeaderText="<%$ Resources:PriceText %>" DataFormatString="{0:0.00}" />
                <asp:BoundField DataField="Num" HeaderText="<%$ Resources:GoodsNumText %>" />
            </Columns>
        </asp:GridView>
        <h3><asp:Literal ID="ConsigneeInfo" runat="server" Text="<%$ Resources:ConsigneeInfo.Text %>" /></h3>
        <table class="consigneeInfo">
            <tr><td><asp:Literal ID="ConsigneeNameLiteral" runat="server" Text="<%$ Resources:ConsigneeNameLiteral.Text %>" /></td><td><asp:Literal ID="ConsigneeName" runat="server" Mode="Encode" /></td></tr>
            <tr><td><asp:Literal ID="ConsigneeEmailLiteral" runat="server" Text="<%$ Resources:ConsigneeEmailLiteral.Text %>" /></td><td><asp:Literal ID="ConsigneeEmail" runat="server" Mode="Encode" /></td></tr>
            <tr><td><asp:Literal ID="ConsigneeTelLiteral" runat="server" Text="<%$ Resources:ConsigneeTelLiteral.Text %>" /></td><td><asp:Literal ID="ConsigneeTel" runat="server" Mode="Encode" /></td></tr>
            <tr><td><asp:Literal ID="ConsigneePostLiteral" runat="server" Text="<%$ Resources:ConsigneePostLiteral.Text %>" /></td><td><asp:Literal ID="ConsigneePost" runat="server" Mode="Encode" /></td></tr>
            <tr><td><asp:Literal ID="ConsigneeAddressLiteral" runat="server" Text="<%$ Resources:ConsigneeAddressLiteral.Text %>" /></td><td><asp:Literal ID="ConsigneeAddress" runat="server" Mode="Encode" /></td></tr>
            <tr><td><asp:Literal ID="ConsigneeRemarkLiteral" runat="server" Text="<%$ Resources:ConsigneeRemarkLiteral.Text %>" /></td><td><asp:Literal ID="ConsigneeRemark" runat="server" /></td></tr>
        </table>
    </asp:Panel>
</asp:Content>
