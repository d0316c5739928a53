<%@ Page Language="C#" AutoEventWireup="true" Inherits="Message" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="sideMenu"><asp:Label ID="SideMenuTitle" runat="server" />
        <ul><li><asp:HyperLink ID="AddMessage" runat="server" Text="<%$ Resources:AddMessage.Text %>" /></li>
            <li id="MessageListLi" runat="server"><asp:HyperLink ID="MessageList" runat="server" Text="<%$ Resources:MessageList.Text %>" /></li></ul></div>
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <h2><asp:Literal ID="PageMainContentTitle" runat="server" /></h2>
        <asp:Table ID="MessageTable" runat="server" CssClass="messageForm" EnableViewState="false">
            <asp:TableRow><asp:TableCell><asp:Label ID="RequiredLabel1" runat="server" CssClass="requiredLabel" Text="<%$ Resources:RequiredLabel.Text %>" /><asp:Literal ID="MessageTitleLiteral" runat="server" Text="<%$ Resources:MessageTitleLiteral.Text %>" /></asp:TableCell>
                <asp:TableCell><asp:TextBox ID="MessageTitle" runat="server" MaxLength="100" />
                    <asp:RequiredFieldValidator ID="MessageTitleRequired" runat="server" ControlToValidate="MessageTitle" ErrorMessage="<%$ Resources:RequiredFieldValidator.ErrorMessage %>" Display="Dynamic" /></asp:TableCell></asp:TableRow>
            <asp:TableRow><asp:TableCell><asp:Label ID="RequiredLabel2" runat="server" CssClass="requiredLabel" Text="<%$ Resources:RequiredLabel.Text %>" /><asp:Literal ID="MessageContentLiteral" runat="server" Text="<%$ Resources:MessageContentLiteral.Text %>" /></asp:TableCell>
                <asp:TableCell><asp:TextBox ID="MessageContent" runat="server" TextMode="MultiLine" Rows="8" Columns="50" />
                    <asp:RequiredFieldValidator ID="MessageContentRequired" runat="server" ControlToValidate="MessageContent" ErrorMessage="<%$ Resources:RequiredFieldValidator.ErrorMessage %>" Display="Dynamic" /></asp:TableCell></asp:TableRow>
            <asp:TableRow><asp:TableCell /><asp:TableCell><asp:HiddenField ID="FieldNum" runat="server" /><asp:HiddenField ID="MenuId" runat="server" /><asp:HiddenField ID="IsMessageSubmit" runat="server" />
                <asp:Button ID="SubmitButton" runat="server" Text="<%$ Resources:SubmitButton.Text %>" OnClick="SubmitButton_Click" /></asp:TableCell></asp:TableRow>
        </asp:Table>
    </asp:Panel>
    <asp:Panel ID="MessageSendPanel" runat="server" Visible="false">
        <p><asp:Literal ID="SendMsgLiteral" runat="server" Text="<%$ Resources:SendMsgLiteral.Text %>" /></p>
    </asp:Panel>
</asp:Content>
