<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_MenuConfig" Title="栏目显示设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>栏目显示设置</h3>
    <table>
        <tr><td>文章每页条数：</td><td><asp:TextBox ID="ArticlePageSize" runat="server" /></td></tr>
        <tr><td>文章日期格式：</td><td><asp:TextBox ID="ArticleDateTimeFormat" runat="server" /></td></tr>
        <tr><td>图片列表行数：</td><td><asp:TextBox ID="PicRowNum" runat="server" /></td></tr>
        <tr><td>图片列表列数：</td><td><asp:TextBox ID="PicColumnsNum" runat="server" /></td></tr>
        <tr><td>图片列表缩略图宽：</td><td><asp:TextBox ID="PicListWidth" runat="server" /></td></tr>
        <tr><td>图片列表缩略图高：</td><td><asp:TextBox ID="PicListHeight" runat="server" /></td></tr>
        <tr><td>图片列表标题长度：</td><td><asp:TextBox ID="PicListTitleLength" runat="server" /></td></tr>
        <tr><td>图片列表简介长度：</td><td><asp:TextBox ID="PicListShortContentLength" runat="server" /></td></tr>
        <tr><td>图片详细页宽：</td><td><asp:TextBox ID="PicDetailWidth" runat="server" /></td></tr>
        <tr><td>图片详细页高：</td><td><asp:TextBox ID="PicDetailHeight" runat="server" /></td></tr>
        <tr><td>产品列表行数：</td><td><asp:TextBox ID="ProductRowNum" runat="server" /></td></tr>
        <tr><td>产品列表列数：</td><td><asp:TextBox ID="ProductColumnsNum" runat="server" /></td></tr>
        <tr><td>产品列表缩略图宽：</td><td><asp:TextBox ID="ProductListWidth" runat="server" /></td></tr>
        <tr><td>产品列表缩略图高：</td><td><asp:TextBox ID="ProductListHeight" runat="server" /></td></tr>
        <tr><td>产品列表标题长度：</td><td><asp:TextBox ID="ProductListTitleLength" runat="server" /></td></tr>
        <tr><td>产品列表简介长度：</td><td><asp:TextBox ID="ProductListShortContentLength" runat="server" /></td></tr>
        <tr><td>产品详细页宽：</td><td><asp:TextBox ID="ProductDetailWidth" runat="server" /></td></tr>
        <tr><td>产品详细页高：</td><td><asp:TextBox ID="ProductDetailHeight" runat="server" /></td></tr>
        <tr><td>货币单位：</td><td><asp:TextBox ID="MoneyUnit" runat="server" /></td></tr>
        <tr><td>留言每页条数：</td><td><asp:TextBox ID="MessageRowNum" runat="server" /></td></tr>
        <tr><td>招聘每页条数：</td><td><asp:TextBox ID="JobRowNum" runat="server" /></td></tr>
        <tr><td>招聘日期格式：</td><td><asp:TextBox ID="JobDateTimeFormat" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" /></td></tr>
    </table>
    <asp:Label ID="Msg" runat="server" CssClass="msg" />
</asp:Content>
