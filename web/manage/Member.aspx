<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Member" Title="会员管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <style type="text/css">.hide { display: none; }</style>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <p>关键字：<asp:TextBox ID="MemberNameKey" runat="server" /> <asp:Button ID="Search" runat="server" Text="查询" OnClick="Search_Click" />
        （用户名、姓名、电子邮件或电话）<asp:HiddenField ID="IsSearch" runat="server" /></p>
    <asp:UpdatePanel ID="MemberListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="MemberList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="MemberId" EmptyDataText="没有会员"
                OnPageIndexChanging="MemberList_PageIndexChanging" OnRowCancelingEdit="MemberList_RowCancelingEdit" OnRowEditing="MemberList_RowEditing"
                OnRowUpdating="MemberList_RowUpdating" OnRowDeleting="MemberList_RowDeleting" OnRowDataBound="MemberList_RowDataBound" OnRowCommand="MemberList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="MemberId" HeaderText="ID" />
                    <asp:BoundField DataField="MemberName" HeaderText="用户名" />
                    <asp:BoundField DataField="FullName" HeaderText="姓名" />
                    <asp:BoundField DataField="Email" HeaderText="电子邮件" />
                    <asp:BoundField DataField="Tel" HeaderText="电话" />
                    <asp:BoundField DataField="RegTime" HeaderText="注册时间" />
                    <asp:BoundField DataField="RegIp" HeaderText="注册IP" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" CommandName="editMember" CommandArgument='<%# Eval("MemberId") %>' Text="修改" CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除此会员吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="MemberSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="MemberEditPanel" runat="server" CssClass="hide">
                <h3>修改会员资料</h3>
                <asp:HiddenField ID="EditId" runat="server" />
                <asp:HiddenField ID="TempPassword" runat="server" />
                <table>
                    <tr><td>ID：</td><td><asp:Label ID="ShowMemberId" runat="server" /></td></tr>
                    <tr><td>用户名：</td><td><asp:TextBox ID="MemberName" runat="server" MaxLength="32" />
                        <asp:RequiredFieldValidator ID="MemberNameRequired" runat="server" ControlToValidate="MemberName" ErrorMessage="请输入用户名" Display="Dynamic" ValidationGroup="EditMember" /></td></tr>
                    <tr><td>密码：</td><td><asp:TextBox ID="PassWord" runat="server" TextMode="Password" MaxLength="32" /> 不修改请留空</td></tr>
                    <tr><td>姓名：</td><td><asp:TextBox ID="FullName" runat="server" MaxLength="32" /></td></tr>
                    <tr><td>性别：</td><td><asp:RadioButtonList ID="Sex" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
                        <asp:ListItem Value="true" Text="男" /><asp:ListItem Value="false" Text="女" /></asp:RadioButtonList></td></tr>
                    <tr><td>电子邮件：</td><td><asp:TextBox ID="Email" runat="server" MaxLength="32" /></td></tr>
                    <tr><td>电话：</td><td><asp:TextBox ID="Tel" runat="server" MaxLength="32" /></td></tr>
                    <tr><td>传真：</td><td><asp:TextBox ID="Fax" runat="server" MaxLength="32" /></td></tr>
                    <tr><td>地址：</td><td><asp:TextBox ID="Address" runat="server" MaxLength="32" /></td></tr>
                    <tr><td>QQ：</td><td><asp:TextBox ID="QQ" runat="server" MaxLength="32" /></td></tr>
                    <tr><td>MSN：</td><td><asp:TextBox ID="Msn" runat="server" MaxLength="32" /></td></tr>
                    <tr><td>注册时间：</td><td><asp:Label ID="RegTime" runat="server" /></td></tr>
                    <tr><td>注册IP：</td><td><asp:Label ID="RegIp" runat="server" /></td></tr>
                    <tr><td>会员组：</td><td><asp:RadioButtonList ID="RoleList" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" /></td></tr>
                    <tr><td></td><td><asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" ValidationGroup="EditMember" /></td></tr>
                </table>
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
