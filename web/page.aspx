<%@ Page Language="C#" AutoEventWireup="true" Inherits="PageView" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="sideMenu"><shanRui:SideMenu ID="PageSideMenu" runat="server" /></div>
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <h2><asp:Literal ID="PageMainContentTitle" runat="server" /></h2>
    <asp:Panel ID="LoginPanel" runat="server">
        <div class="pageContent"><asp:Literal ID="PageMainContent" runat="server" /></div>
    </asp:Panel>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
</asp:Content>
