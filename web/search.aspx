<%@ Page Language="C#" AutoEventWireup="true" Inherits="PelsaVioSearch" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <h2><asp:Label ID="SideMenuTitle" runat="server" Text="<%$ Resources:WebResourcesGlobal, SearchModule_SearchButton %>" /><asp:Literal ID="ArticleListTitle" runat="server" /></h2>
    <asp:Panel ID="SearchPanel" runat="server" DefaultButton="SearchButton">
        <asp:TextBox ID="KeyTextBox" runat="server" />
        <asp:Button ID="SearchButton" runat="server" Text="<%$ Resources:WebResourcesGlobal, SearchModule_SearchButton %>" />
    </asp:Panel>
    <asp:Repeater ID="SearchList" runat="server">
        <HeaderTemplate><ul class="searchList"></HeaderTemplate>
        <ItemTemplate><li><a href="<%# Eval("url") %>"><%# Eval("title") %></a> <%# Eval("ClassName") %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="SearchListPager" runat="server" OnPageChanged="ArticleListPager_PageChanged" OnPageChanging="ArticleListPager_PageChanging" />
</asp:Content>
