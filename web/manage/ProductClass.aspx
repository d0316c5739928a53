<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_ProductClass" Title="产品分类" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <h3>产品分类</h3>
    <asp:UpdatePanel ID="ProductClassListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="ProductClassList" runat="server" AutoGenerateColumns="False" DataKeyNames="ProductClassId" AllowPaging="True" PageSize="20"
                OnPageIndexChanging="ProductClassList_PageIndexChanging" OnRowCancelingEdit="ProductClassList_RowCancelingEdit"
                OnRowDeleting="ProductClassList_RowDeleting" OnRowEditing="ProductClassList_RowEditing" OnRowUpdating="ProductClassList_RowUpdating"
                OnRowDataBound="ProductClassList_RowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="分类名称">
                        <ItemTemplate><%# Eval("ClassNameText") %>
                            <asp:HiddenField ID="ParentIdHiddenField" runat="server" Value='<%# Eval("ParentId") %>' />
                        </ItemTemplate>
                        <EditItemTemplate>
                            <asp:TextBox ID="ClassName" runat="server" Text='<%# Bind("ClassName") %>' />
                            <asp:RequiredFieldValidator ID="ClassNameValidator" runat="server" ControlToValidate="ClassName" ValidationGroup="ClassEdit" ErrorMessage="请输入分类名称" Display="Dynamic" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="OrderId" HeaderText="排序" />
                    <asp:TemplateField HeaderText="文件名">
                        <ItemTemplate><%# Eval("FileName") %></ItemTemplate>
                        <EditItemTemplate>
                            <asp:TextBox ID="FileName" runat="server" Text='<%# Bind("FileName") %>' MaxLength="30" />
                            <asp:RequiredFieldValidator ID="FileNameValidator" runat="server" ControlToValidate="FileName" ValidationGroup="ClassEdit" ErrorMessage="请输入文件名" Display="Dynamic" />
                            <asp:RegularExpressionValidator ID="FileNameExpressionValidator" runat="server" ControlToValidate="FileName" ValidationGroup="ClassEdit"
                                ValidationExpression="^[a-z0-9_]+$" ErrorMessage="文件名只能由小写字母、数字和下划线组成" Display="Dynamic" />
                            <asp:CustomValidator ID="ProductClassListCustomValidator" runat="server" ControlToValidate="FileName" ValidationGroup="ClassEdit"
                                OnServerValidate="ProductClassListCustomValidator_ServerValidate" ErrorMessage="文件名已存在" Display="Dynamic" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" CommandName="Edit" Text="编辑" CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" CommandName="Delete" Text="删除" CausesValidation="false"
                                OnClientClick="return confirm('删除分类将同时删除其子分类和其中的产品，确定删除吗？');" />
                        </ItemTemplate>
                        <EditItemTemplate>
                            <asp:Button ID="UpdateBt" runat="server" CommandName="Update" Text="更新" ValidationGroup="ClassEdit" />
                            <asp:Button ID="CancelEditBt" runat="server" CommandName="Cancel" Text="取消" CausesValidation="false" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <h3>添加分类</h3>
    <asp:UpdatePanel ID="AddProductClassUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <table>
                <tr><td>上级分类：</td><td><asp:DropDownList ID="ClassList" runat="server" /></td></tr>
                <tr><td>分类名称：</td><td><asp:TextBox ID="ClassName" runat="server" />
                    <asp:RequiredFieldValidator ID="ClassNameRequiredFieldValidator" runat="server" ControlToValidate="ClassName" ValidationGroup="ClassAdd" ErrorMessage="请输入分类名称" Display="Dynamic" /></td></tr>
                <tr><td>文件名：</td><td><asp:TextBox ID="FileName" runat="server" MaxLength="30" />
                    <asp:RequiredFieldValidator ID="FileNameRequiredFieldValidator" runat="server" ControlToValidate="FileName" ValidationGroup="ClassAdd" ErrorMessage="请输入文件名" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="FileName" ValidationGroup="ClassAdd"
                        ValidationExpression="^[a-z0-9_]+$" ErrorMessage="文件名只能由小写字母、数字和下划线组成" Display="Dynamic" />
                    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="FileName" ValidationGroup="ClassAdd"
                        OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="文件名已存在" Display="Dynamic" /></td></tr>
                <tr><td>排序：</td><td><asp:TextBox ID="OrderId" runat="server" Text="0" />
                    <asp:RequiredFieldValidator ID="OrderIdRequiredFieldValidator" runat="server" ControlToValidate="OrderId" ValidationGroup="ClassAdd" ErrorMessage="请输入排序" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="OrderId" ValidationGroup="ClassAdd"
                        ValidationExpression="^[0-9]+$" ErrorMessage="排序只能是数字" Display="Dynamic" /></td></tr>
                <tr><td></td><td><asp:Button ID="AddClass" runat="server" Text="添加分类" OnClick="AddClass_Click" ValidationGroup="ClassAdd" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
