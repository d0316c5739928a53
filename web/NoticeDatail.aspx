<%@ Page Language="C#" AutoEventWireup="true" Inherits="NoticeDatail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="sideTitle"><asp:Literal ID="SideMenuTitle" runat="server" /></div>
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <h2><asp:Literal ID="NoticeTitle" runat="server" /></h2>
    <div class="detailContent"><asp:Literal ID="NoticeContent" runat="server" /></div>
</asp:Content>
