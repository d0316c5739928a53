<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Notice" Title="网站公告" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>网站公告</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="NoticeListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:HiddenField ID="IsSearch" runat="server" />
            标题或内容：<asp:TextBox ID="NoticeTitleKey" runat="server" />
            <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" CausesValidation="false" />
            <asp:GridView ID="NoticeList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" DataKeyNames="NoticeId"
                OnPageIndexChanging="NoticeList_PageIndexChanging" OnRowCancelingEdit="NoticeList_RowCancelingEdit" OnRowDeleting="NoticeList_RowDeleting"
                OnRowEditing="NoticeList_RowEditing" OnRowUpdating="NoticeList_RowUpdating" OnRowDataBound="NoticeList_RowDataBound" OnRowCommand="NoticeList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="Title" HeaderText="标题" />
                    <asp:BoundField DataField="AddTime" HeaderText="时间" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="AddBt" runat="server" Text="添加" CommandName="addNotice" CausesValidation="false" />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editNotice" CommandArgument='<%# Eval("NoticeId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这条公告吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="NoticeSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h4>当前操作：<asp:Literal ID="SaveType" runat="server" Text="添加" />公告</h4>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>标题：</td><td><asp:TextBox ID="NoticeTitle" runat="server" Width="400" /></td></tr>
                <tr><td>时间：</td><td><asp:TextBox ID="AddTime" runat="server" />
                    <asp:CustomValidator ID="AddTimeCustomValidator" runat="server" ControlToValidate="AddTime" ValidateEmptyText="true"
                        OnServerValidate="CustomValidator1_ServerValidate1" ErrorMessage="时间格式错误" CssClass="errorMsg" /></td></tr>
                <tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="NoticeContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加公告" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
