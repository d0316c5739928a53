<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_CustomTag" Title="自定义标签" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>自定义标签</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="CustomTagListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:HiddenField ID="IsSearch" runat="server" />
            名称或内容：<asp:TextBox ID="CustomTagNameKey" runat="server" />
            <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" CausesValidation="false" />
            <asp:GridView ID="CustomTagList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" DataKeyNames="CustomTagId"
                OnPageIndexChanging="NoticeList_PageIndexChanging" OnRowCancelingEdit="NoticeList_RowCancelingEdit" OnRowDeleting="NoticeList_RowDeleting"
                OnRowEditing="NoticeList_RowEditing" OnRowUpdating="NoticeList_RowUpdating" OnRowDataBound="CustomTagList_RowDataBound" OnRowCommand="CustomTagList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="CustomTagId" HeaderText="编号" />
                    <asp:BoundField DataField="CustomTagName" HeaderText="标签名称" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="AddBt" runat="server" Text="添加" CommandName="addCustomTag" CausesValidation="false" />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editCustomTag" CommandArgument='<%# Eval("CustomTagId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这个标签吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="CustomTagSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h4>当前操作：<asp:Literal ID="SaveType" runat="server" Text="添加" />标签</h4>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>标签名称：</td><td><asp:TextBox ID="CustomTagName" runat="server" Width="300" /></td></tr>
                <tr><td>备注：</td><td><asp:TextBox ID="CustomTagRemark" runat="server" Width="400" /></td></tr>
                <tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="CustomTagContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加标签" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
