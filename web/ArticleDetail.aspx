<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.ArticleDetail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="sideMenu"><shanRui:SideMenu ID="PageSideMenu" runat="server" /></div>
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <h2><asp:Literal ID="ArticleTitle" runat="server" /></h2>
        <div class="articleInfo"><asp:Label ID="Author" runat="server" /> <asp:Label ID="AddTime" runat="server" /></div>
        <div class="articleContent"><asp:Literal ID="ArticleContent" runat="server" /></div>
    </asp:Panel>
</asp:Content>
