<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Page" Title="单页内容" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="MenuName" runat="server" /></h3>
    <FCKeditorV2:FCKeditor ID="PageContent" runat="server" Height="400px" />
    <p><asp:Button ID="UpDate" runat="server" Text="更新内容" OnClick="UpDate_Click" /></p>
    <asp:Label ID="Msg" runat="server" CssClass="msg" />
</asp:Content>
