<%@ Page Language="C#" AutoEventWireup="true" Inherits="Register" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <div class="steps"><asp:Label ID="Step1" runat="server" Text="<%$ Resources:Step1.Text %>" /> <asp:Label ID="Step2" runat="server" Text="<%$ Resources:Step2.Text %>" /></div>
    <asp:Panel ID="StepPanel1" runat="server">
        <div class="agreement"><asp:Literal ID="Agreement" runat="server" /></div>
        <asp:ValidationSummary ID="RegSummary" runat="server" />
        <table class="memberForm">
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:MemberNameText %>" /></td>
                <td><asp:TextBox ID="MemberName" runat="server" MaxLength="30" />
                    <asp:RequiredFieldValidator ID="MemberNameRequired" runat="server" ControlToValidate="MemberName" Text="*" ErrorMessage="<%$ Resources:MemberNameRequired.ErrorMessage %>" Display="Dynamic" />
                    <asp:CustomValidator ID="MemberNameCustom" runat="server" ControlToValidate="MemberName" OnServerValidate="MemberNameCustom_ServerValidate" Text="*" ErrorMessage="<%$ Resources:MemberNameCustom.ErrorMessage %>" Display="Dynamic" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:PasswordText %>" /></td>
                <td><asp:TextBox ID="Password" runat="server" TextMode="Password" />
                    <asp:RequiredFieldValidator ID="PasswordRequired" runat="server" ControlToValidate="Password" Text="*" ErrorMessage="<%$ Resources:PasswordRequired.ErrorMessage %>" Display="Dynamic" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:FullNameText %>" /></td>
                <td><asp:TextBox ID="FullName" runat="server" MaxLength="32" />
                    <asp:RequiredFieldValidator ID="FullNameRequired" runat="server" ControlToValidate="FullName" Text="*" ErrorMessage="<%$ Resources:FullNameRequired.ErrorMessage %>" Display="Dynamic" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:SexText %>" /></td>
                <td><asp:RadioButtonList ID="SexList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:EmailText %>" /></td>
                <td><asp:TextBox ID="Email" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="EmailRequired" runat="server" ControlToValidate="Email" Text="*" ErrorMessage="<%$ Resources:EmailRequired.ErrorMessage %>" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="EmailRegularExpression" runat="server" ControlToValidate="Email" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" Text="*" ErrorMessage="<%$ Resources:EmailRegularExpression.ErrorMessage %>" Display="Dynamic" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:TelText %>" /></td>
                <td><asp:TextBox ID="Tel" runat="server" MaxLength="32" />
                    <asp:RequiredFieldValidator ID="TelRequired" runat="server" ControlToValidate="Tel" Text="*" ErrorMessage="<%$ Resources:TelRequired.ErrorMessage %>" Display="Dynamic" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:FaxText %>" /></td>
                <td><asp:TextBox ID="Fax" runat="server" MaxLength="32" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:AddressText %>" /></td>
                <td><asp:TextBox ID="Address" runat="server" MaxLength="100" />
                    <asp:RequiredFieldValidator ID="AddressRequired" runat="server" ControlToValidate="Address" Text="*" ErrorMessage="<%$ Resources:AddressRequired.ErrorMessage %>" Display="Dynamic" /></td></tr>
            <tr><td>QQ:</td><td><asp:TextBox ID="QQ" runat="server" MaxLength="15" /></td></tr>
            <tr><td>MSN:</td><td><asp:TextBox ID="Msn" runat="server" MaxLength="50" /></td></tr>
            <tr><td><asp:Literal runat="server" Text="<%$ Resources:CodeText %>" /></td>
                <td><asp:TextBox ID="Code" runat="server" MaxLength="4" /> <img src="manage/Code.aspx" alt="" />
                    <asp:RequiredFieldValidator ID="CodeRequired" runat="server" ControlToValidate="Code" Text="*" ErrorMessage="<%$ Resources:CodeCustom.ErrorMessage %>" Display="Dynamic" />
                    <asp:CustomValidator ID="CodeCustom" runat="server" ControlToValidate="Code" OnServerValidate="CodeCustom_ServerValidate" Text="*" ErrorMessage="<%$ Resources:CodeCustom.ErrorMessage %>" Display="Dynamic" /></td></tr>
        </table>
        <asp:Button ID="RegButton" runat="server" Text="<%$ Resources:RegButton.Text %>" OnClick="RegButton_Click" />
        <asp:Button ID="ExitButton" runat="server" Text="<%$ Resources:ExitButton.Text %>" OnClick="ExitButton_Click" CausesValidation="false" />
    </asp:Panel>
    <asp:Panel ID="StepPanel2" runat="server" Visible="false">
        <p><asp:Literal runat="server" Text="<%$ Resources:RegOkText %>" /></p>
    </asp:Panel>
</asp:Content>
