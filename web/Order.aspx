<%@ Page Language="C#" AutoEventWireup="true" Inherits="Order" %>
<script runat="server">
    // checked="checked" when the radio group posted this value (the page rebinds its radios on each postback).
    protected string Checked(string name, object value)
    {
        return Request.Form[name] == Convert.ToString(value) ? " checked=\"checked\"" : "";
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title><asp:Literal runat="server" Text="<%$ Resources:OrderPageTitle %>" /></title>
</head>
<body>
    <form id="form1" runat="server">
    <h2><asp:Literal runat="server" Text="<%$ Resources:OrderPageTitle %>" /></h2>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <h3><asp:Literal runat="server" Text="<%$ Resources:GoodsText %>" /></h3>
        <asp:GridView ID="GoodsList" runat="server" AutoGenerateColumns="false" CssClass="goodsList">
            <Columns>
                <asp:BoundField DataField="ProductName" HeaderText="<%$ Resources:ProductNameText %>" />
                <asp:BoundField DataField="ProductNumber" HeaderText="<%$ Resources:ProductNumberText %>" />
                <asp:TemplateField HeaderText="<%$ Resources:PriceText %>">
                    <ItemTemplate><%# _moneyUnit %><%# Convert.ToSingle(Eval("Price")).ToString("0.00") %></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="<%$ Resources:GoodsNumText %>">
                    <ItemTemplate><%# PelsaVio.Web.CartObj.GetGoodsNum(Eval("ProductId").ToString()) %></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <h3><asp:Literal runat="server" Text="<%$ Resources:DeliveryText %>" /></h3>
        <asp:Repeater ID="DeliveryRepeater" runat="server">
            <ItemTemplate>
                <div><label><input type="radio" name="Delivery" value="<%# Eval("DeliveryId") %>|<%# Eval("DeliveryMoney") %>"<%# Checked("Delivery", Eval("DeliveryId") + "|" + Eval("DeliveryMoney")) %>
                    onclick="document.getElementById('DeliverySubmitHiddenField').value='';setTimeout('<%# _strCMD %>',0);" />
                    <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("DeliveryName"))) %> (<%# _moneyUnit %><%# Convert.ToSingle(Eval("DeliveryMoney")).ToString("0.00") %>)</label>
                    <div class="deliveryContent"><%# Eval("DeliveryContent") %></div></div>
            </ItemTemplate>
        </asp:Repeater>
        <asp:CustomValidator ID="DeliveryRepeaterCustom" runat="server" OnServerValidate="DeliveryRepeaterCustom_ServerValidate" Display="Dynamic" ErrorMessage="<%$ Resources:DeliveryRequired %>" />
        <asp:Button ID="DeliverySubmitButton" runat="server" OnClick="DeliverySubmitButton_Click" CausesValidation="false" Text="&nbsp;" style="display:none" />
        <asp:HiddenField ID="DeliverySubmitHiddenField" runat="server" />
        <asp:HiddenField ID="OldDeliveryMoney" runat="server" Value="0" />
        <h3><asp:Literal runat="server" Text="<%$ Resources:PaymentText %>" /></h3>
        <asp:Repeater ID="PaymentRepeater" runat="server">
            <ItemTemplate>
                <div><label><input type="radio" name="Payment" value="<%# Eval("PaymentId") %>"<%# Checked("Payment", Eval("PaymentId")) %> />
                    <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("PaymentName"))) %></label>
                    <div class="paymentContent"><%# Eval("PaymentContent") %></div></div>
            </ItemTemplate>
        </asp:Repeater>
        <asp:CustomValidator ID="PaymentRepeaterCustom" runat="server" OnServerValidate="PaymentRepeaterCustom_ServerValidate" Display="Dynamic" ErrorMessage="<%$ Resources:PaymentRequired %>" />
        <p><asp:Literal runat="server" Text="<%$ Resources:DeliveryMoneyText %>" /><asp:Label ID="DeliveryMoney" runat="server" />
            <asp:Literal runat="server" Text="<%$ Resources:GrossText %>" /><asp:Label ID="Gross" runat="server" /></p>
        <h3><asp:Literal runat="server" Text="<%$ Resources:ConsigneeText %>" /></h3>
        <table>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:ConsigneeNameText %>" /></td><td><asp:TextBox ID="ConsigneeName" runat="server" MaxLength="50" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:ConsigneeEmailText %>" /></td><td><asp:TextBox ID="ConsigneeEmail" runat="server" MaxLength="50" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:ConsigneeTelText %>" /></td><td><asp:TextBox ID="ConsigneeTel" runat="server" MaxLength="50" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:ConsigneeAddressText %>" /></td><td><asp:TextBox ID="ConsigneeAddress" runat="server" MaxLength="50" Columns="50" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:ConsigneePostText %>" /></td><td><asp:TextBox ID="ConsigneePost" runat="server" MaxLength="20" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:ConsigneeRemarkText %>" /></td><td><asp:TextBox ID="ConsigneeRemark" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
        </table>
        <asp:Button ID="SubmitButton" runat="server" OnClick="SubmitButton_Click" Text="<%$ Resources:SubmitButtonText %>"
            OnClientClick="document.getElementById('DeliverySubmitHiddenField').value='1';" />
    </asp:Panel>
    <asp:Panel ID="OrderSendPanel" runat="server" Visible="false">
        <p><asp:Literal runat="server" Text="<%$ Resources:OrderSendText %>" /></p>
        <p><a href="MemberOrder.aspx?Language=<%= PelsaVio.Web.Website.GetLanguage() %>" target="_blank"><asp:Literal runat="server" Text="<%$ Resources:MemberOrderLinkText %>" /></a></p>
    </asp:Panel>
    </form>
</body>
</html>
