<%@ Page Language="C#" AutoEventWireup="true" Inherits="Job" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <h2><asp:Literal ID="SideMenuTitle" runat="server" /></h2>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <asp:Repeater ID="JobList" runat="server">
            <HeaderTemplate><table class="jobList"><caption><%= jobListTitle %></caption><tr><th><asp:Literal runat="server" Text="<%$ Resources:JobTitleText %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:StartTimeText %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:EndTimeText %>" /></th></tr></HeaderTemplate>
            <ItemTemplate>
                <tr><td><a href="JobDetail.aspx?FileName=<%# Eval("FileName") %>&amp;Id=<%# Eval("JobId") %>&amp;Language=<%# PelsaVio.Web.Website.GetLanguage() %>"><%# HttpUtility.HtmlEncode(Eval("Title")) %></a></td>
                    <td><%# Convert.ToDateTime(Eval("StartTime")).ToString(dateTimeFormat) %></td>
                    <td><%# Convert.ToDateTime(Eval("EndTime")).ToString(dateTimeFormat) %></td></tr>
            </ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
        <webdiyer:AspNetPager ID="JobListPager" runat="server" UrlPaging="true" OnPageChanged="JobListPager_PageChanged" OnPageChanging="JobListPager_PageChanging" />
    </asp:Panel>
</asp:Content>
