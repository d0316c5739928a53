<%@ Control Language="C#" AutoEventWireup="true" Inherits="ASP.Controls_MemberControlMenu" %>
<div class="memberControlMenu">
    <asp:Label ID="SideMemberControlTitle" runat="server" Text="<%$ Resources:WebResourcesGlobal, MemberLogin_MemberControlLink %>" />
    <ul>
        <li><asp:HyperLink ID="EditLink" runat="server" Text="<%$ Resources:EditLink.Text %>" /></li>
        <li><asp:HyperLink ID="OrderLink" runat="server" Text="<%$ Resources:OrderLink.Text %>" /></li>
        <li><asp:HyperLink ID="MessageLink" runat="server" Text="<%$ Resources:MessageLink.Text %>" /></li>
        <li><asp:LinkButton ID="EditLinkButton" runat="server" OnClick="EditLinkButton_Click" CausesValidation="false" Text="<%$ Resources:WebResourcesGlobal, MemberLogin_OutLinkButton %>" /></li>
    </ul>
</div>
