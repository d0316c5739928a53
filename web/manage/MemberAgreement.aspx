<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_MemberAgreement" Title="注册协议" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>注册协议</h3>
    <table>
        <tr><td>游客所属会员组：</td><td><asp:DropDownList ID="GuestRoleIdList" runat="server" /></td></tr>
        <tr><td>新注册会员所属组：</td><td><asp:DropDownList ID="RegMemberRoleIdList" runat="server" /></td></tr>
        <tr><td>注册协议：</td><td><FCKeditorV2:FCKeditor ID="AgreementContent" runat="server" Height="300px" /></td></tr>
        <tr><td></td><td><asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" /></td></tr>
    </table>
    <asp:Label ID="Msg" runat="server" CssClass="msg" />
</asp:Content>
