<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_ArticleClass" Title="文章分类" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>文章分类</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:Panel ID="MpePanel" runat="server" style="display:none">
        <asp:Panel ID="TitlePanel" runat="server">确定删除该分类及其子分类和其中的文章吗？</asp:Panel>
        <asp:Button ID="OkBt" runat="server" Text="确定" CausesValidation="false" />
        <asp:Button ID="CancelBt" runat="server" Text="取消" CausesValidation="false" />
    </asp:Panel>
    <asp:UpdatePanel ID="ArticleClassListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="ArticleClassList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="ArticleClassId"
                OnPageIndexChanging="ArticleClassList_PageIndexChanging" OnRowCancelingEdit="ArticleClassList_RowCancelingEdit"
                OnRowDeleting="ArticleClassList_RowDeleting" OnRowEditing="ArticleClassList_RowEditing"
                OnRowUpdating="ArticleClassList_RowUpdating" OnRowDataBound="ArticleClassList_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="ArticleClassId" HeaderText="编号" ReadOnly="true" />
                    <asp:BoundField DataField="OrderId" HeaderText="排序" />
                    <asp:TemplateField HeaderText="分类名称">
                        <ItemTemplate><%# HttpUtility.HtmlEncode(Eval("ClassNameText")) %></ItemTemplate>
                        <EditItemTemplate>
                            <asp:TextBox ID="ClassName" runat="server" Text='<%# Bind("ClassName") %>' />
                            <asp:RequiredFieldValidator ID="ClassNameRequired" runat="server" ControlToValidate="ClassName" ValidationGroup="Edit" Display="Dynamic" ErrorMessage="请填写分类名称" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="文件名">
                        <ItemTemplate><%# HttpUtility.HtmlEncode(Eval("FileName")) %></ItemTemplate>
                        <EditItemTemplate>
                            <asp:TextBox ID="FileName" runat="server" Text='<%# Bind("FileName") %>' />
                            <asp:RequiredFieldValidator ID="FileNameRequired" runat="server" ControlToValidate="FileName" ValidationGroup="Edit" Display="Dynamic" ErrorMessage="请填写文件名" />
                            <asp:RegularExpressionValidator ID="FileNameFormat" runat="server" ControlToValidate="FileName" ValidationGroup="Edit" Display="Dynamic" ValidationExpression="^[a-z0-9_]{1,30}$" ErrorMessage="文件名只能由小写字母、数字和下划线组成" />
                            <asp:CustomValidator ID="ArticleClassListCustomValidator" runat="server" ControlToValidate="FileName" ValidationGroup="Edit" Display="Dynamic" OnServerValidate="ArticleClassListCustomValidator_ServerValidate" ErrorMessage="文件名已存在" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:HiddenField ID="ParentIdHiddenField" runat="server" Value='<%# Eval("ParentId") %>' />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="Edit" CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除该分类及其子分类和其中的文章吗？');" />
                        </ItemTemplate>
                        <EditItemTemplate>
                            <asp:Button ID="UpdateBt" runat="server" Text="更新" CommandName="Update" ValidationGroup="Edit" />
                            <asp:Button ID="CancelEditBt" runat="server" Text="取消" CommandName="Cancel" CausesValidation="false" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <h4>添加子分类</h4>
    <asp:UpdatePanel ID="AddArticleClassUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <table>
                <tr><td>上级分类：</td><td><asp:DropDownList ID="ClassList" runat="server" /></td></tr>
                <tr><td>排序：</td><td><asp:TextBox ID="OrderId" runat="server" Text="0" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="OrderId" ValidationGroup="Add" Display="Dynamic" ErrorMessage="请填写排序" />
                    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="OrderId" ValidationGroup="Add" Display="Dynamic" ValidationExpression="^[0-9]+$" ErrorMessage="排序只能是数字" /></td></tr>
                <tr><td>分类名称：</td><td><asp:TextBox ID="ClassName" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ClassName" ValidationGroup="Add" Display="Dynamic" ErrorMessage="请填写分类名称" /></td></tr>
                <tr><td>文件名：</td><td><asp:TextBox ID="FileName" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="FileName" ValidationGroup="Add" Display="Dynamic" ErrorMessage="请填写文件名" />
                    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="FileName" ValidationGroup="Add" Display="Dynamic" ValidationExpression="^[a-z0-9_]{1,30}$" ErrorMessage="文件名只能由小写字母、数字和下划线组成" />
                    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="FileName" ValidationGroup="Add" Display="Dynamic" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="文件名已存在" /></td></tr>
                <tr><td></td><td><asp:Button ID="AddClass" runat="server" Text="添加分类" ValidationGroup="Add" OnClick="AddClass_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
