<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>管理员登录</title>
</head>
<body style="background:url(Images/LoginBg.jpg)">
    <form id="form1" runat="server">
    <div>
        <h2>管理员登录</h2>
        <p>用户名：<asp:TextBox ID="UserName" runat="server" MaxLength="32" />
            <asp:RequiredFieldValidator ID="UserNameRequired" runat="server" ControlToValidate="UserName" ErrorMessage="请输入用户名" Display="Dynamic" /></p>
        <p>密　码：<asp:TextBox ID="Password" runat="server" TextMode="Password" MaxLength="32" />
            <asp:RequiredFieldValidator ID="PasswordRequired" runat="server" ControlToValidate="Password" ErrorMessage="请输入密码" Display="Dynamic" /></p>
        <p>验证码：<asp:TextBox ID="Code" runat="server" MaxLength="4" Width="50" /> <img src="Code.aspx" alt="code" onclick="this.src='Code.aspx?'+Math.random()" />
            <asp:RequiredFieldValidator ID="CodeRequired" runat="server" ControlToValidate="Code" ErrorMessage="请输入验证码" Display="Dynamic" />
            <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="Code" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="验证码错误！" Display="Dynamic" /></p>
        <p><asp:Button ID="LoginBt" runat="server" Text="登录" OnClick="LoginBt_Click" /></p>
        <p><asp:Label ID="ShowErr" runat="server" ForeColor="Red" /></p>
        <asp:Literal ID="Aeseeecch" runat="server" />
    </div>
    </form>
</body>
</html>
