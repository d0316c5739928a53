<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Default" Title="管理首页" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>账号信息</h3>
    <table>
        <tr><td>用户名：</td><td><asp:Label ID="ManagerName" runat="server" /></td></tr>
        <tr><td>笔名：</td><td><asp:Label ID="PenName" runat="server" /></td></tr>
        <tr><td>登录次数：</td><td><asp:Label ID="LoginCount" runat="server" /></td></tr>
        <tr><td>创建时间：</td><td><asp:Label ID="AddTime" runat="server" /></td></tr>
        <tr><td>更新时间：</td><td><asp:Label ID="UpTime" runat="server" /></td></tr>
        <tr><td>本次登录时间：</td><td><asp:Label ID="LoginTime" runat="server" /></td></tr>
        <tr><td>上次登录时间：</td><td><asp:Label ID="LastLoginTime" runat="server" /></td></tr>
        <tr><td>本次登录IP：</td><td><asp:Label ID="LoginIP" runat="server" /></td></tr>
        <tr><td>上次登录IP：</td><td><asp:Label ID="LastLoginIP" runat="server" /></td></tr>
    </table>
    <h3>授权信息</h3>
    <p><asp:Label ID="IsOkLabel" runat="server" /></p>
    <p>域名：<asp:Label ID="DomainNameLabel" runat="server" /></p>
    <p>序列号：<asp:TextBox ID="SNBox" runat="server" ReadOnly="true" /></p>
</asp:Content>
