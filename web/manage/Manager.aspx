<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Manager" Title="管理员管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <h3>管理员列表</h3>
    <asp:UpdatePanel ID="ManagerListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="ManagerList" runat="server" ClientIDMode="AutoID" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="ManagerId"
                OnPageIndexChanging="ManagerList_PageIndexChanging" OnRowEditing="ManagerList_RowEditing" OnRowCancelingEdit="ManagerList_RowCancelingEdit"
                OnRowUpdating="ManagerList_RowUpdating" OnRowDeleting="ManagerList_RowDeleting" OnRowDataBound="ManagerList_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="ManagerId" HeaderText="ID" ReadOnly="true" />
                    <asp:BoundField DataField="ManagerName" HeaderText="用户名" ReadOnly="true" />
                    <asp:TemplateField HeaderText="密码">
                        <ItemTemplate>******</ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="ChangPassword" runat="server" TextMode="Password" MaxLength="32" /> 不修改请留空</EditItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="PenName" HeaderText="笔名" />
                    <asp:TemplateField HeaderText="管理组">
                        <ItemTemplate>
                            <asp:CheckBoxList ID="ManagerRoleIdList" runat="server" Enabled="false" RepeatLayout="Flow" RepeatDirection="Horizontal" />
                            <asp:HiddenField ID="RoleIdHiddenField" runat="server" Value='<%# Eval("RoleId") %>' />
                        </ItemTemplate>
                        <EditItemTemplate>
                            <asp:CheckBoxList ID="ManagerRoleIdList" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" />
                            <asp:HiddenField ID="RoleIdHiddenField" runat="server" Value='<%# Eval("RoleId") %>' />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="LoginUrl" HeaderText="登录后转向" />
                    <asp:BoundField DataField="AddTime" HeaderText="添加时间" ReadOnly="true" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" CommandName="Edit" Text="修改" CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除此管理员吗？');" />
                        </ItemTemplate>
                        <EditItemTemplate>
                            <asp:Button ID="UpdateBt" runat="server" CommandName="Update" Text="保存" ValidationGroup="EditManager" />
                            <asp:Button ID="CancelBt" runat="server" CommandName="Cancel" Text="取消" CausesValidation="false" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <h3>添加管理员</h3>
    <table>
        <tr><td>用户名：</td><td><asp:TextBox ID="ManagerName" runat="server" MaxLength="32" />
            <asp:RequiredFieldValidator ID="ManagerNameRequired" runat="server" ControlToValidate="ManagerName" ErrorMessage="请输入用户名" Display="Dynamic" ValidationGroup="AddManager" />
            <asp:CustomValidator ID="ManagerNameValidator" runat="server" ControlToValidate="ManagerName" OnServerValidate="ManagerNameValidator_ServerValidate" ErrorMessage="此用户名已存在" Display="Dynamic" ValidationGroup="AddManager" /></td></tr>
        <tr><td>密码：</td><td><asp:TextBox ID="Password" runat="server" TextMode="Password" MaxLength="32" />
            <asp:RequiredFieldValidator ID="PasswordRequired" runat="server" ControlToValidate="Password" ErrorMessage="请输入密码" Display="Dynamic" ValidationGroup="AddManager" /></td></tr>
        <tr><td>笔名：</td><td><asp:TextBox ID="PenName" runat="server" MaxLength="32" /></td></tr>
        <tr><td>管理组：</td><td><asp:CheckBoxList ID="ManagerRoleCheckBoxList" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>登录后转向：</td><td><asp:TextBox ID="LoginUrl" runat="server" Text="Default.aspx" /></td></tr>
        <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加" OnClick="Save_Click" ValidationGroup="AddManager" /></td></tr>
    </table>
</asp:Content>
