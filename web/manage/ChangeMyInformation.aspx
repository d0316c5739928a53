<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_ChangeMyInformation" Title="修改我的资料" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>修改我的资料</h3>
    <table>
        <tr><td>用户名：</td><td><asp:Label ID="ManagerName" runat="server" /></td></tr>
        <tr><td>笔名：</td><td><asp:TextBox ID="PenName" runat="server" MaxLength="32" /></td></tr>
        <tr><td>原密码：</td><td><asp:TextBox ID="OldPassword" runat="server" TextMode="Password" MaxLength="32" />
            <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="OldPassword" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="原密码错误！" Display="Dynamic" /></td></tr>
        <tr><td>新密码：</td><td><asp:TextBox ID="Password" runat="server" TextMode="Password" MaxLength="32" /></td></tr>
        <tr><td>确认新密码：</td><td><asp:TextBox ID="AffirmPassword" runat="server" TextMode="Password" MaxLength="32" />
            <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="AffirmPassword" ControlToCompare="Password" ErrorMessage="两次输入的新密码不一致！" Display="Dynamic" /></td></tr>
        <tr><td></td><td><asp:Button ID="Chanage" runat="server" Text="修改" OnClick="Chanage_Click" /></td></tr>
    </table>
    <p>不修改密码请将密码框留空。</p>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" CssClass="msg" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
