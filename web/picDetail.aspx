<%@ Page Language="C#" AutoEventWireup="true" Inherits="PicDetail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <div class="sideMenu"><shanRui:SideMenu ID="PageSideMenu" runat="server" /></div>
    <div class="mainContent">
        <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
            <asp:Label ID="PlealseLogin" runat="server" />
            <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
        </asp:Panel>
        <asp:Panel ID="LoginPanel" runat="server">
            <h2><asp:Literal ID="PicTitle" runat="server" /></h2>
            <div class="bigImage"><asp:Image ID="BigImage" runat="server" AlternateText="" /></div>
            <div class="picContent"><asp:Literal ID="PicContent" runat="server" /></div>
        </asp:Panel>
    </div>
</asp:Content>
