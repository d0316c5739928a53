<%@ Page Language="C#" AutoEventWireup="true" Inherits="MemberMessage" %>
<%@ Register Src="~/Controls/MemberControlMenu.ascx" TagPrefix="uc" TagName="MemberControlMenu" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Literal runat="server" Text="<%$ Resources:PleaseLoginText %>" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <div class="sideMenu"><uc:MemberControlMenu ID="MemberControlMenu1" runat="server" /></div>
        <h2><asp:Literal runat="server" Text="<%$ Resources:MemberMessagePage.Title %>" /></h2>
        <asp:Repeater ID="MessageListRepeater" runat="server" EnableViewState="false" OnItemCreated="MessageListRepeater_ItemCreated" OnItemDataBound="MessageListRepeater_ItemDataBound">
            <ItemTemplate>
                <asp:Table ID="MessageTable" runat="server" CssClass="messageItem">
                    <asp:TableRow><asp:TableCell CssClass="messageTitle"><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Title") %>' /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Text="<%$ Resources:AddTimeText %>" /><%# Eval("AddTime") %> [<asp:Literal runat="server" Mode="Encode" Text='<%# Eval("MenuName") %>' />]<asp:HiddenField ID="FieldNumHiddenField" runat="server" Value='<%# Eval("FieldNum") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName0") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field0") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName1") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field1") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName2") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field2") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName3") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field3") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName4") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field4") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName5") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field5") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName6") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field6") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName7") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field7") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName8") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field8") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName9") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field9") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName10") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field10") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName11") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field11") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName12") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field12") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName13") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field13") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("FieldName14") %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field14") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell ColumnSpan="2"><%# Eval("MessageContent") %></asp:TableCell></asp:TableRow>
                    <asp:TableRow CssClass="messageAnswer"><asp:TableCell><asp:Literal runat="server" Text="<%$ Resources:AnswerText %>" /></asp:TableCell><asp:TableCell><asp:Literal ID="Answer" runat="server" Text='<%# Eval("Answer") %>' /></asp:TableCell></asp:TableRow>
                </asp:Table>
            </ItemTemplate>
        </asp:Repeater>
        <webdiyer:AspNetPager ID="MessageListPager" runat="server" UrlPaging="true" OnPageChanged="MessageListPager_PageChanged" OnPageChanging="MessageListPager_PageChanging" />
    </asp:Panel>
</asp:Content>
