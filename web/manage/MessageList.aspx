<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_MessageList" Title="留言管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <style type="text/css">.hidden { display: none; }</style>
    <script type="text/javascript">
        function fieldTrLabelShow() {
            var n = parseInt(document.getElementById('<%= FieldNum.ClientID %>').value, 10) || 0;
            for (var i = 0; i < 15; i++) document.getElementById('fieldTr' + i).style.display = i < n ? '' : 'none';
        }
    </script>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" CssClass="msg" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <h3><asp:Label ID="MenuName" runat="server" /> - 留言搜索</h3>
    <p><asp:DropDownList ID="IsAnswerList" runat="server">
            <asp:ListItem Value="10">全部</asp:ListItem><asp:ListItem Value="0">未回复</asp:ListItem><asp:ListItem Value="1">已回复</asp:ListItem>
        </asp:DropDownList>
        关键字：<asp:TextBox ID="MessageTitleKey" runat="server" />
        <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" CausesValidation="false" /></p>
    <asp:UpdatePanel ID="MessageListUpdatePanel" runat="server" UpdateMode="Conditional" OnInit="MessageListUpdatePanel_Init">
        <ContentTemplate>
            <asp:HiddenField ID="IsSearch" runat="server" Value="0" />
            <asp:GridView ID="MessageList" runat="server" AutoGenerateColumns="False" DataKeyNames="MessageId" AllowPaging="True" PageSize="20"
                OnPageIndexChanging="MessageList_PageIndexChanging" OnRowCancelingEdit="MessageList_RowCancelingEdit"
                OnRowDeleting="MessageList_RowDeleting" OnRowEditing="MessageList_RowEditing" OnRowUpdating="MessageList_RowUpdating"
                OnRowDataBound="MessageList_RowDataBound" OnRowCommand="MessageList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="MessageId" HeaderText="编号" />
                    <asp:BoundField DataField="Title" HeaderText="标题" HtmlEncode="true" />
                    <asp:BoundField DataField="AddIp" HeaderText="IP" />
                    <asp:BoundField DataField="AddTime" HeaderText="时间" />
                    <asp:CheckBoxField DataField="IsAnswer" HeaderText="已回复" />
                    <asp:CheckBoxField DataField="IsAuditing" HeaderText="已审核" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" Text="查看" CommandName="editMessage" CommandArgument='<%# Eval("MessageId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这条留言吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="MessageSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="MessageEditPanel" runat="server" CssClass="hidden">
                <h3><asp:Label ID="MenuName1" runat="server" /> - 查看留言</h3>
                <asp:HiddenField ID="EditId" runat="server" />
                <asp:HiddenField ID="FieldNum" runat="server" Value="0" />
                <table>
                    <tr><td>编号：</td><td><asp:Label ID="ShowMessageId" runat="server" /></td></tr>
                    <tr><td>状态：</td><td><asp:Label ID="IsAuditingLabe" runat="server" /> <asp:Label ID="IsAnswerLabe" runat="server" />
                        <asp:LinkButton ID="AuditingLinkButton" runat="server" Text="审核" OnClick="AuditingLinkButton_Click" CausesValidation="false" />
                        <asp:LinkButton ID="NoAuditingLinkButton" runat="server" Text="取消审核" OnClick="NoAuditingLinkButton_Click" CausesValidation="false" /></td></tr>
                    <tr><td>留言者：</td><td><asp:HyperLink ID="MemberHyperLink" runat="server" /></td></tr>
                    <tr><td>标题：</td><td><asp:Label ID="MessageTitle" runat="server" /></td></tr>
                    <tr><td>时间：</td><td><asp:Label ID="AddTime" runat="server" /></td></tr>
                    <tr><td>IP：</td><td><asp:Label ID="AddIp" runat="server" /></td></tr>
                    <tr id="fieldTr0"><td><asp:Label ID="FieldName0" runat="server" />：</td><td><asp:Label ID="Field0" runat="server" /></td></tr>
                    <tr id="fieldTr1"><td><asp:Label ID="FieldName1" runat="server" />：</td><td><asp:Label ID="Field1" runat="server" /></td></tr>
                    <tr id="fieldTr2"><td><asp:Label ID="FieldName2" runat="server" />：</td><td><asp:Label ID="Field2" runat="server" /></td></tr>
                    <tr id="fieldTr3"><td><asp:Label ID="FieldName3" runat="server" />：</td><td><asp:Label ID="Field3" runat="server" /></td></tr>
                    <tr id="fieldTr4"><td><asp:Label ID="FieldName4" runat="server" />：</td><td><asp:Label ID="Field4" runat="server" /></td></tr>
                    <tr id="fieldTr5"><td><asp:Label ID="FieldName5" runat="server" />：</td><td><asp:Label ID="Field5" runat="server" /></td></tr>
                    <tr id="fieldTr6"><td><asp:Label ID="FieldName6" runat="server" />：</td><td><asp:Label ID="Field6" runat="server" /></td></tr>
                    <tr id="fieldTr7"><td><asp:Label ID="FieldName7" runat="server" />：</td><td><asp:Label ID="Field7" runat="server" /></td></tr>
                    <tr id="fieldTr8"><td><asp:Label ID="FieldName8" runat="server" />：</td><td><asp:Label ID="Field8" runat="server" /></td></tr>
                    <tr id="fieldTr9"><td><asp:Label ID="FieldName9" runat="server" />：</td><td><asp:Label ID="Field9" runat="server" /></td></tr>
                    <tr id="fieldTr10"><td><asp:Label ID="FieldName10" runat="server" />：</td><td><asp:Label ID="Field10" runat="server" /></td></tr>
                    <tr id="fieldTr11"><td><asp:Label ID="FieldName11" runat="server" />：</td><td><asp:Label ID="Field11" runat="server" /></td></tr>
                    <tr id="fieldTr12"><td><asp:Label ID="FieldName12" runat="server" />：</td><td><asp:Label ID="Field12" runat="server" /></td></tr>
                    <tr id="fieldTr13"><td><asp:Label ID="FieldName13" runat="server" />：</td><td><asp:Label ID="Field13" runat="server" /></td></tr>
                    <tr id="fieldTr14"><td><asp:Label ID="FieldName14" runat="server" />：</td><td><asp:Label ID="Field14" runat="server" /></td></tr>
                    <tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="MessageContent" runat="server" Height="200px" /></td></tr>
                    <tr><td>回复：</td><td><FCKeditorV2:FCKeditor ID="Answer" runat="server" Height="200px" /></td></tr>
                    <tr><td></td><td><asp:Button ID="Edit" runat="server" Text="回复" OnClick="Edit_Click" /></td></tr>
                </table>
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
