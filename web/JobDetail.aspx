<%@ Page Language="C#" AutoEventWireup="true" Inherits="JobDetail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <h2><asp:Literal ID="SideMenuTitle" runat="server" /></h2>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <h3><asp:Literal ID="JobTitle" runat="server" /></h3>
        <div class="jobContent"><asp:Literal ID="JobContent" runat="server" /></div>
        <asp:Button ID="ResumeBt" runat="server" Text="<%$ Resources:ResumeBtText %>" />
    </asp:Panel>
</asp:Content>
