<%@ Control Language="C#" AutoEventWireup="true" Inherits="ASP.Controls_PicModule" %>
<script runat="server">
    protected string Cut(object text, int length)
    {
        string s = Convert.ToString(text);
        return s.Length > length ? s.Substring(0, length) : s;
    }
</script>
<asp:DataList ID="PicList" runat="server" RepeatDirection="Horizontal">
    <ItemTemplate>
        <a href="picDetail.aspx?FileName=<%# Eval("FileName") %>&amp;Language=<%# PelsaVio.Web.Website.GetLanguage() %>&amp;Id=<%# Eval("PicId") %>"><img src="<%# Eval("PicPathSmall") %>" width="<%# _width %>" height="<%# _height %>" alt="" /><br /><%# Cut(Eval("Title"), _titleLength) %></a>
        <asp:PlaceHolder ID="ClassNameHolder" runat="server" Visible="<%# _showClassName %>"><br /><%# Eval("ClassName") %></asp:PlaceHolder>
        <asp:PlaceHolder ID="ShortContentHolder" runat="server" Visible="<%# _showShortContent %>"><br /><%# Cut(Eval("PicShortContent"), _shortContentLength) %></asp:PlaceHolder>
    </ItemTemplate>
</asp:DataList>
