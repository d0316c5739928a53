<%@ Page Language="C#" AutoEventWireup="true" Inherits="MessageList" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
    <div class="sideMenu"><asp:Label ID="SideMenuTitle" runat="server" />
        <ul><li><asp:HyperLink ID="AddMessageLink" runat="server" Text="<%$ Resources:AddMessageLink.Text %>" /></li>
            <li id="MessageListLi" runat="server"><asp:HyperLink ID="MessageListLink" runat="server" Text="<%$ Resources:MessageListLink.Text %>" /></li></ul></div>
    <div class="siteMapPath"><asp:Literal ID="SiteMapPath" runat="server" /></div>
    <asp:Panel ID="NoLoginPanel" runat="server" Visible="false">
        <asp:Label ID="PlealseLogin" runat="server" />
        <shanRui:MemberLogin ID="MemberLogin1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="LoginPanel" runat="server">
        <h2><asp:Literal ID="PageMainContentTitle" runat="server" /></h2>
        <asp:Repeater ID="MessageListRepeater" runat="server" EnableViewState="false" OnItemCreated="MessageListRepeater_ItemCreated" OnItemDataBound="MessageListRepeater_ItemDataBound">
            <ItemTemplate>
                <asp:Table ID="MessageTable" runat="server" CssClass="messageItem">
                    <asp:TableRow><asp:TableCell CssClass="messageTitle"><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Title") %>' /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Text="<%$ Resources:AddTimeText %>" /><%# Eval("AddTime") %></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field0"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field0") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field1"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field1") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field2"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field2") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field3"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field3") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field4"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field4") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field5"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field5") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field6"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field6") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field7"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field7") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field8"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field8") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field9"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field9") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field10"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field10") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field11"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field11") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field12"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field12") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field13"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field13") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# myConfigDataRow["Field14"] %>' /><asp:Literal runat="server" Text="<%$ Resources:Colon.Text %>" /></asp:TableCell><asp:TableCell><asp:Literal runat="server" Mode="Encode" Text='<%# Eval("Field14") %>' /></asp:TableCell></asp:TableRow>
                    <asp:TableRow><asp:TableCell ColumnSpan="2"><%# Eval("MessageContent") %></asp:TableCell></asp:TableRow>
                    <asp:TableRow CssClass="messageAnswer"><asp:TableCell><asp:Literal runat="server" Text="<%$ Resources:AnswerText %>" /></asp:TableCell><asp:TableCell><asp:Literal ID="Answer" runat="server" Text='<%# Eval("Answer") %>' /></asp:TableCell></asp:TableRow>
                </asp:Table>
            </ItemTemplate>
        </asp:Repeater>
        <webdiyer:AspNetPager ID="MessageListPager" runat="server" UrlPaging="true" OnPageChanged="MessageListPager_PageChanged" OnPageChanging="MessageListPager_PageChanging" />
    </asp:Panel>
</asp:Content>
