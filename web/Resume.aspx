<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resume" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <h2><asp:Literal ID="SideMenuTitle" runat="server" /></h2>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <h3><asp:Label ID="JobTitle" runat="server" /></h3>
        <p><asp:Literal ID="ResumeClew" runat="server" /></p>
        <p><asp:Literal runat="server" Text="<%$ Resources:FullNameText %>" /><asp:TextBox ID="FullName" runat="server" />
            <asp:RequiredFieldValidator ID="FullNameRequired" runat="server" ControlToValidate="FullName" Text="*" Display="Dynamic" /></p>
        <FCKeditorV2:FCKeditor ID="ResumeContent" runat="server" Height="400px" />
        <asp:Button ID="ResumeSave" runat="server" Text="<%$ Resources:ResumeSaveText %>" OnClick="ResumeSave_Click" />
    </asp:Panel>
    <asp:Panel ID="ResumeSendPanel" runat="server" Visible="false">
        <p><asp:Literal runat="server" Text="<%$ Resources:ResumeSendText %>" /></p>
    </asp:Panel>
</asp:Content>
