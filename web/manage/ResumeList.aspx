<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_ResumeList" Title="简历管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <style type="text/css">.hidden { display: none; }</style>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" CssClass="msg" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <h3><asp:Label ID="MenuName" runat="server" /> - 简历搜索</h3>
    <p>关键字：<asp:TextBox ID="ResumeTitleKey" runat="server" />
        <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" CausesValidation="false" /></p>
    <asp:UpdatePanel ID="ResumeListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:HiddenField ID="IsSearch" runat="server" Value="0" />
            <asp:GridView ID="ResumeList" runat="server" AutoGenerateColumns="False" DataKeyNames="ResumeID" AllowPaging="True" PageSize="20"
                OnPageIndexChanging="ResumeList_PageIndexChanging" OnRowCancelingEdit="ResumeList_RowCancelingEdit"
                OnRowDeleting="ResumeList_RowDeleting" OnRowEditing="ResumeList_RowEditing" OnRowUpdating="ResumeList_RowUpdating"
                OnRowDataBound="ResumeList_RowDataBound" OnRowCommand="ResumeList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="ResumeID" HeaderText="编号" />
                    <asp:BoundField DataField="JobTitle" HeaderText="应聘职位" />
                    <asp:BoundField DataField="FullName" HeaderText="姓名" />
                    <asp:BoundField DataField="AddTime" HeaderText="投递时间" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" Text="查看" CommandName="editResume" CommandArgument='<%# Eval("ResumeID") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这份简历吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="ResumeSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="ResumeEditPanel" runat="server" CssClass="hidden">
                <h3><asp:Label ID="MenuName1" runat="server" /> - 查看简历</h3>
                <asp:HiddenField ID="EditId" runat="server" />
                <table>
                    <tr><td>编号：</td><td><asp:Label ID="ShowResumeId" runat="server" /></td></tr>
                    <tr><td>应聘职位：</td><td><asp:Label ID="JobTitle" runat="server" /></td></tr>
                    <tr><td>姓名：</td><td><asp:Label ID="FullName" runat="server" /></td></tr>
                    <tr><td>投递时间：</td><td><asp:Label ID="AddTime" runat="server" /></td></tr>
                    <tr><td>简历内容：</td><td><FCKeditorV2:FCKeditor ID="ResumeContent" runat="server" Height="300px" /></td></tr>
                    <tr><td>备注：</td><td><asp:TextBox ID="Remark" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
                    <tr><td></td><td><asp:Button ID="Edit" runat="server" Text="保存备注" OnClick="Edit_Click" /></td></tr>
                </table>
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
