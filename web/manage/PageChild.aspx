<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_PageChild" Title="子页面" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>子页面</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" CssClass="msg" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="PageListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="PageList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="SinglePageId"
                OnPageIndexChanging="PageList_PageIndexChanging" OnRowCommand="PageList_RowCommand"
                OnRowDataBound="PageList_RowDataBound" OnRowDeleting="PageList_RowDeleting">
                <Columns>
                    <asp:BoundField DataField="OrderId" HeaderText="排序" />
                    <asp:BoundField DataField="TitleText" HeaderText="标题" />
                    <asp:BoundField DataField="FileName" HeaderText="文件名" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:HiddenField ID="ParentIdHiddenField" runat="server" Value='<%# Eval("ParentId") %>' />
                            <asp:Button ID="AddButton" runat="server" Text="添加子页" CommandName="addPage" CommandArgument='<%# Eval("SinglePageId") %>' CausesValidation="false" />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editPage" CommandArgument='<%# Eval("SinglePageId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除此页面及其下所有子页面吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="MenuSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h3><asp:Label ID="SaveType" runat="server" Text="添加" />页面</h3>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>上级页面：</td><td><asp:DropDownList ID="ParentIdList" runat="server" /></td></tr>
                <tr><td>标题：</td><td><asp:TextBox ID="PageTitle" runat="server" Width="300" />
                    <asp:RequiredFieldValidator ID="PageTitleRequiredFieldValidator" runat="server" ControlToValidate="PageTitle" ErrorMessage="请输入标题" Display="Dynamic" /></td></tr>
                <tr><td>文件名：</td><td><asp:TextBox ID="FileName" runat="server" Width="200" />
                    <asp:RequiredFieldValidator ID="FileNameRequiredFieldValidator" runat="server" ControlToValidate="FileName" ErrorMessage="请输入文件名" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="FileNameRegularExpressionValidator" runat="server" ControlToValidate="FileName"
                        ValidationExpression="^[a-z0-9_]{1,30}$" ErrorMessage="文件名只能由小写字母、数字和下划线组成" Display="Dynamic" />
                    <asp:CustomValidator ID="PageAddCustomValidator" runat="server" ControlToValidate="FileName"
                        OnServerValidate="PageAddCustomValidator_ServerValidate" ErrorMessage="文件名已存在" Display="Dynamic" /></td></tr>
                <tr><td>排序：</td><td><asp:TextBox ID="OrderId" runat="server" Text="0" Width="60" />
                    <asp:RegularExpressionValidator ID="OrderIdRegularExpressionValidator" runat="server" ControlToValidate="OrderId"
                        ValidationExpression="^[0-9]{1,9}$" ErrorMessage="排序须为数字" Display="Dynamic" /></td></tr>
                <tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="PageContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加栏目" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
