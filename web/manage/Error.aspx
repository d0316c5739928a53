<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Error" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>出错了</title></head>
<body>
    <form id="form1" runat="server">
        <p>操作出错，请返回重试。</p>
        <p><a href="Default.aspx">返回管理首页</a></p>
    </form>
</body>
</html>
