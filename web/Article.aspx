<%@ Page Language="C#" AutoEventWireup="true" Inherits="Article" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="sideMenu"><shanRui:SideMenu ID="PageSideMenu" runat="server" /></div>
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <h2><%= HttpUtility.HtmlEncode(articleListTitle) %></h2>
        <ul class="articleList">
            <asp:Repeater ID="ArticleList" runat="server">
                <ItemTemplate>
                    <li><a href="ArticleDetail.aspx?FileName=<%# Eval("FileName") %>&amp;Id=<%# Eval("ArticleId") %>&amp;Language=<%# PelsaVio.Web.Website.GetLanguage() %>"><%# HttpUtility.HtmlEncode(Eval("Title")) %></a>
                        <span><%# HttpUtility.HtmlEncode(Eval("Author")) %></span> <span><%# Eval("AddTime", "{0:" + dateTimeFormat + "}") %></span></li>
                </ItemTemplate>
            </asp:Repeater>
        </ul>
        <webdiyer:AspNetPager ID="ArticleListPager" runat="server" UrlPaging="true" OnPageChanging="ArticleListPager_PageChanging" OnPageChanged="ArticleListPager_PageChanged" />
    </asp:Panel>
</asp:Content>
