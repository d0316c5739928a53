<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.Pic" %>
<script runat="server">
    // The first length characters of text (length 0 or less: all of it).
    protected string Cut(object text, int length)
    {
        string s = Convert.ToString(text);
        return HttpUtility.HtmlEncode(length > 0 && s.Length > length ? s.Substring(0, length) : s);
    }

    protected string DetailUrl(object fileName, object picId)
    {
        string language = PelsaVio.Web.Website.GetLanguage();
        if (PelsaVio.Web.Website.IsURLRewriter())
            return string.Format("{0}-D2_{1}_{2}.{3}", fileName, picId, language, PelsaVio.Web.Website.HTMLExtension());
        return string.Format("picDetail.aspx?FileName={0}&amp;Id={1}&amp;Language={2}", fileName, picId, language);
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <div class="sideMenu"><shanRui:SideMenu ID="PageSideMenu" runat="server" /></div>
    <div class="mainContent">
        <h2><asp:Literal ID="PageMainContentTitle" runat="server" /></h2>
        <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
            <asp:Label ID="PlealseLogin" runat="server" />
            <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
        </asp:Panel>
        <asp:Panel ID="LoginPanel" runat="server">
            <asp:DataList ID="PicList" runat="server" RepeatDirection="Horizontal" CssClass="picList">
                <ItemTemplate>
                    <a href="<%# DetailUrl(Eval("FileName"), Eval("PicId")) %>"><img src="<%# Eval("PicPathSmall") %>" width="<%# _width %>" height="<%# _height %>" alt="" /></a>
                    <div><a href="<%# DetailUrl(Eval("FileName"), Eval("PicId")) %>" title="<%# HttpUtility.HtmlAttributeEncode(Convert.ToString(Eval("Title"))) %>"><%# Cut(Eval("Title"), _titleLength) %></a></div>
                    <div><%# Cut(Eval("PicShortContent"), _shortContentLength) %></div>
                </ItemTemplate>
            </asp:DataList>
            <webdiyer:AspNetPager ID="PicListPager" runat="server" UrlPaging="true" OnPageChanged="PicListPager_PageChanged" OnPageChanging="PicListPager_PageChanging" />
        </asp:Panel>
    </div>
</asp:Content>
