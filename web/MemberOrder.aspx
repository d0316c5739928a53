<%@ Page Language="C#" AutoEventWireup="true" Inherits="MemberOrder" %>
<%@ Register Src="~/Controls/MemberControlMenu.ascx" TagPrefix="uc" TagName="MemberControlMenu" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" Text="<%$ Resources:WebResourcesGlobal, PlealseLoginText %>" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <div class="sideMenu"><uc:MemberControlMenu ID="MemberControlMenu1" runat="server" /></div>
        <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
        <asp:GridView ID="OrderList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" CssClass="orderList"
            OnPageIndexChanging="OrderList_PageIndexChanging">
            <Columns>
                <asp:TemplateField HeaderText="<%$ Resources:OrderNumText %>">
                    <ItemTemplate><a href="MemberOrderDetail.aspx?id=<%# Eval("OrderId") %>&amp;Language=<%# PelsaVio.Web.Website.GetLanguage() %>"><%# Eval("OrderNum") %></a></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="<%$ Resources:TotalPricesText %>">
                    <ItemTemplate><%# _moneyUnit %><%# Eval("TotalPrices") %></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="<%$ Resources:StateText %>">
                    <ItemTemplate><%# GetGlobalResourceObject("WebResourcesGlobal", "BargainorState" + Eval("BargainorState")) %>[<%# GetGlobalResourceObject("WebResourcesGlobal", "PurchaserState" + Eval("PurchaserState")) %>]</ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="AddTime" HeaderText="<%$ Resources:AddTimeText %>" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            </Columns>
            <EmptyDataTemplate><asp:Literal runat="server" Text="<%$ Resources:EmptyText %>" /></EmptyDataTemplate>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
