<%@ Page Language="C#" AutoEventWireup="true" Inherits="MemberEdit" %>
<%@ Register Src="~/Controls/MemberControlMenu.ascx" TagPrefix="uc" TagName="MemberControlMenu" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="sideMenu"><uc:MemberControlMenu ID="MemberControlMenu1" runat="server" /></div>
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <asp:Label ID="Message" runat="server" CssClass="message" Text="<%$ Resources:Message.Text %>" />
    <p><asp:Label ID="RequiredLabel" runat="server" Text="<%$ Resources:RequiredLabel.Text %>" /></p>
    <asp:ValidationSummary ID="EditSummary" runat="server" />
    <table class="memberForm">
        <tr><td><asp:Literal ID="MemberNameLiteral" runat="server" Text="<%$ Resources:MemberNameLiteral.Text %>" /></td>
            <td><asp:Literal ID="MemberName" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label1" runat="server" /><asp:Literal ID="PasswordLiteral" runat="server" Text="<%$ Resources:PasswordLiteral.Text %>" /></td>
            <td><asp:TextBox ID="Password" runat="server" TextMode="Password" />
                <asp:RegularExpressionValidator ID="PasswordRegularExpression" runat="server" ControlToValidate="Password" ValidationExpression=".{1,32}" Text="*" ErrorMessage="<%$ Resources:PasswordRegularExpression.ErrorMessage %>" Display="Dynamic" />
                <asp:Label ID="PasswordExplainLabel" runat="server" Text="<%$ Resources:PasswordExplainLabel.Text %>" />
                <asp:HiddenField ID="TempPassword" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="<%$ Resources:WebResourcesGlobal, RequiredLabel %>" /><asp:Literal ID="FullNameLiteral" runat="server" Text="<%$ Resources:FullNameLiteral.Text %>" /></td>
            <td><asp:TextBox ID="FullName" runat="server" MaxLength="32" />
                <asp:RequiredFieldValidator ID="FullNameRequired" runat="server" ControlToValidate="FullName" Text="*" ErrorMessage="<%$ Resources:FullNameRequired.ErrorMessage %>" Display="Dynamic" /></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" Text="<%$ Resources:WebResourcesGlobal, RequiredLabel %>" /><asp:Literal ID="SexLiteral" runat="server" Text="<%$ Resources:SexLiteral.Text %>" /></td>
            <td><asp:RadioButtonList ID="SexList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
        <tr><td><asp:Label ID="Label5" runat="server" Text="<%$ Resources:WebResourcesGlobal, RequiredLabel %>" /><asp:Literal ID="EmailLiteral" runat="server" Text="<%$ Resources:EmailLiteral.Text %>" /></td>
            <td><asp:TextBox ID="Email" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="EmailRequired" runat="server" ControlToValidate="Email" Text="*" ErrorMessage="<%$ Resources:EmailRequired.ErrorMessage %>" Display="Dynamic" />
                <asp:RegularExpressionValidator ID="EmailRegularExpression" runat="server" ControlToValidate="Email" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" Text="*" ErrorMessage="<%$ Resources:EmailRegularExpression.ErrorMessage %>" Display="Dynamic" /></td></tr>
        <tr><td><asp:Label ID="Label6" runat="server" Text="<%$ Resources:WebResourcesGlobal, RequiredLabel %>" /><asp:Literal ID="TelLiteral" runat="server" Text="<%$ Resources:TelLiteral.Text %>" /></td>
            <td><asp:TextBox ID="Tel" runat="server" MaxLength="32" />
                <asp:RequiredFieldValidator ID="TelRequired" runat="server" ControlToValidate="Tel" Text="*" ErrorMessage="<%$ Resources:TelRequired.ErrorMessage %>" Display="Dynamic" /></td></tr>
        <tr><td><asp:Literal ID="FaxLiteral" runat="server" Text="<%$ Resources:FaxLiteral.Text %>" /></td>
            <td><asp:TextBox ID="Fax" runat="server" MaxLength="32" /></td></tr>
        <tr><td><asp:Label ID="Label8" runat="server" Text="<%$ Resources:WebResourcesGlobal, RequiredLabel %>" /><asp:Literal ID="AddressLiteral" runat="server" Text="<%$ Resources:AddressLiteral.Text %>" /></td>
            <td><asp:TextBox ID="Address" runat="server" MaxLength="100" />
                <asp:RequiredFieldValidator ID="AddressRequired" runat="server" ControlToValidate="Address" Text="*" ErrorMessage="<%$ Resources:AddressRequired.ErrorMessage %>" Display="Dynamic" /></td></tr>
        <tr><td><asp:Literal ID="QQLiteral" runat="server" Text="QQ:" /></td><td><asp:TextBox ID="QQ" runat="server" MaxLength="15" /></td></tr>
        <tr><td><asp:Literal ID="MsnLiteral" runat="server" Text="MSN:" /></td><td><asp:TextBox ID="Msn" runat="server" MaxLength="50" /></td></tr>
    </table>
    <asp:Button ID="SaveButton" runat="server" Text="<%$ Resources:SaveButton.Text %>" OnClick="SaveButton_Click" />
    <asp:Button ID="ExitButton" runat="server" Text="<%$ Resources:ExitButton.Text %>" OnClick="ExitButton_Click" CausesValidation="false" />
</asp:Content>
