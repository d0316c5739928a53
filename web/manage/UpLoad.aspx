<%@ Page Language="C#" AutoEventWireup="true" Inherits="Manage_UpLoad" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>上传图片</title>
    <script type="text/javascript">
        // Hands the saved file's path to the page that opened this popup (or holds it in a frame).
        function UpLoadOk(type, path) {
            var w = window.opener || (window.parent != window ? window.parent : null);
            if (w && w.UpLoadOk) w.UpLoadOk(type, path);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:FileUpload ID="PicUpLoad" runat="server" />
        <asp:Button ID="UploadBt" runat="server" Text="上传" OnClick="UploadBt_Click" />
        <asp:CustomValidator ID="PicCustomValidator" runat="server" OnServerValidate="PicCustomValidator_ServerValidate" Display="Dynamic" ForeColor="Red" />
        <asp:Label ID="UpLoadMsg" runat="server" Visible="false" Text="上传成功！" />
    </form>
</body>
</html>
