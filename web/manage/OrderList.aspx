<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_OrderList" Title="订单管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <style type="text/css">.hidden { display: none; }</style>
    <h3><asp:Label ID="MenuName" runat="server" /> - 订单管理</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="OrderListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:HiddenField ID="IsSearch" runat="server" />
            商家状态：<asp:DropDownList ID="BargainorStateList" runat="server">
                <asp:ListItem Value="0,1,2,3" Text="全部" />
                <asp:ListItem Value="0" Text="<%$ Resources:WebResourcesGlobal, BargainorState0 %>" />
                <asp:ListItem Value="1" Text="<%$ Resources:WebResourcesGlobal, BargainorState1 %>" />
                <asp:ListItem Value="2" Text="<%$ Resources:WebResourcesGlobal, BargainorState2 %>" />
                <asp:ListItem Value="3" Text="<%$ Resources:WebResourcesGlobal, BargainorState3 %>" />
            </asp:DropDownList>
            买家状态：<asp:DropDownList ID="PurchaserStateList" runat="server">
                <asp:ListItem Value="0,1,2" Text="全部" />
                <asp:ListItem Value="0" Text="<%$ Resources:WebResourcesGlobal, PurchaserState0 %>" />
                <asp:ListItem Value="1" Text="<%$ Resources:WebResourcesGlobal, PurchaserState1 %>" />
                <asp:ListItem Value="2" Text="<%$ Resources:WebResourcesGlobal, PurchaserState2 %>" />
            </asp:DropDownList>
            订单号：<asp:TextBox ID="OrderNumKey" runat="server" />
            <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" CausesValidation="false" />
            <asp:GridView ID="OrderList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15"
                OnPageIndexChanging="ProductList_PageIndexChanging" OnRowCancelingEdit="ProductList_RowCancelingEdit" OnRowDeleting="ProductList_RowDeleting"
                OnRowEditing="ProductList_RowEditing" OnRowUpdating="ProductList_RowUpdating" OnRowCommand="OrderList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="OrderNum" HeaderText="订单号" />
                    <asp:BoundField DataField="TotalPrices" HeaderText="总价" />
                    <asp:TemplateField HeaderText="状态">
                        <ItemTemplate><%# GetGlobalResourceObject("WebResourcesGlobal", "BargainorState" + Eval("BargainorState")) %>[<%# GetGlobalResourceObject("WebResourcesGlobal", "PurchaserState" + Eval("PurchaserState")) %>]</ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="AddTime" HeaderText="下单时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="AddIP" HeaderText="IP" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="DisposalBt" runat="server" Text="处理" CommandName="orderDisposal" CommandArgument='<%# Eval("OrderId") %>' CausesValidation="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="OrderSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="OrderDisposalPanel" runat="server" CssClass="hidden">
                <asp:HiddenField ID="EditId" runat="server" />
                <asp:Label ID="OrderNum" runat="server" Visible="false" />
                <table>
                    <tr><td>订单编号：</td><td><asp:Label ID="OrderId" runat="server" /></td></tr>
                    <tr><td>订单号：</td><td><asp:Label ID="OrderNum1" runat="server" /></td></tr>
                    <tr><td>状态：</td><td><asp:Label ID="State" runat="server" /></td></tr>
                    <tr><td>下单时间：</td><td><asp:Label ID="AddTime" runat="server" /> IP：<asp:Label ID="AddIP" runat="server" /></td></tr>
                    <tr><td>总价：</td><td><asp:Label ID="TotalPrices" runat="server" /></td></tr>
                    <tr><td>配送方式：</td><td><asp:Label ID="DeliveryName" runat="server" /> 费用：<asp:Label ID="DeliveryMoney" runat="server" />
                        <div><asp:Literal ID="DeliveryContent" runat="server" /></div></td></tr>
                    <tr><td>支付方式：</td><td><asp:Label ID="PaymentName" runat="server" /><div><asp:Literal ID="PaymentContent" runat="server" /></div></td></tr>
                    <tr><td>收货人：</td><td><asp:Label ID="ConsigneeName" runat="server" /></td></tr>
                    <tr><td>电子邮件：</td><td><asp:Label ID="ConsigneeEmail" runat="server" /></td></tr>
                    <tr><td>电话：</td><td><asp:Label ID="ConsigneeTel" runat="server" /></td></tr>
                    <tr><td>地址：</td><td><asp:Label ID="ConsigneeAddress" runat="server" /></td></tr>
                    <tr><td>邮编：</td><td><asp:Label ID="ConsigneePost" runat="server" /></td></tr>
                    <tr><td>备注：</td><td><asp:Label ID="ConsigneeRemark" runat="server" /></td></tr>
                </table>
                <asp:GridView ID="GoodsList" runat="server" AutoGenerateColumns="false">
                    <Columns>
                        <asp:BoundField DataField="ProductName" HeaderText="产品名称" />
                        <asp:BoundField DataField="ProductNumber" HeaderText="产品编号" />
                        <asp:BoundField DataField="Price" HeaderText="单价" DataFormatString="{0:0.00}" />
                        <asp:BoundField DataField="Num" HeaderText="数量" />
                    </Columns>
                </asp:GridView>
                <asp:Button ID="Button1" runat="server" Text="确认到款" OnClick="Button1_Click" CausesValidation="false" />
                <asp:Button ID="Button2" runat="server" Text="确认发货" OnClick="Button2_Click" CausesValidation="false" />
                <asp:Button ID="Button3" runat="server" Text="归档" OnClick="Button3_Click" CausesValidation="false" />
                <asp:Button ID="Button0" runat="server" Text="取消订单" OnClick="Button0_Click" CausesValidation="false" OnClientClick="return confirm('确定取消这个订单吗？');" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
