<%@ Page Language="C#" AutoEventWireup="true" Inherits="error" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>出错了 / Error</title></head>
<body>
    <form id="form1" runat="server">
        <p>页面出错，请返回重试。</p>
        <p>An error occurred. Please go back and try again.</p>
        <p><a href="Index.aspx">首页 / Home</a></p>
    </form>
</body>
</html>
