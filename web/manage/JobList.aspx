<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_JobList" Title="招聘管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <h3><asp:Label ID="SearchMenuName" runat="server" /> - 职位搜索</h3>
    <p>关键字：<asp:TextBox ID="SearchKey" runat="server" />
        <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" CausesValidation="false" /></p>
    <asp:UpdatePanel ID="JobListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:HiddenField ID="IsSearch" runat="server" Value="0" />
            <asp:GridView ID="JobList" runat="server" AutoGenerateColumns="False" DataKeyNames="JobId" AllowPaging="True" PageSize="20"
                OnPageIndexChanging="JobList_PageIndexChanging" OnRowCancelingEdit="JobList_RowCancelingEdit"
                OnRowDeleting="JobList_RowDeleting" OnRowEditing="JobList_RowEditing" OnRowUpdating="JobList_RowUpdating"
                OnRowDataBound="JobList_RowDataBound" OnRowCommand="JobList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="JobId" HeaderText="编号" />
                    <asp:BoundField DataField="Title" HeaderText="职位名称" />
                    <asp:BoundField DataField="StartTime" HeaderText="开始时间" />
                    <asp:BoundField DataField="EndTime" HeaderText="截止时间" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="AddBt" runat="server" Text="添加" CommandName="addJob" CausesValidation="false" />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editJob" CommandArgument='<%# Eval("JobId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这个职位吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="JobSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h3><asp:Label ID="MenuName" runat="server" /> - <asp:Label ID="SaveType" runat="server" Text="添加" />职位</h3>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>职位名称：</td><td><asp:TextBox ID="JobTitle" runat="server" />
                    <asp:RequiredFieldValidator ID="JobTitleRequired" runat="server" ControlToValidate="JobTitle" ErrorMessage="请填写职位名称" Display="Dynamic" /></td></tr>
                <tr><td>开始时间：</td><td><asp:TextBox ID="StartTime" runat="server" />
                    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="StartTime" ValidateEmptyText="true"
                        OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="时间格式不正确" Display="Dynamic" /></td></tr>
                <tr><td>截止时间：</td><td><asp:TextBox ID="EndTime" runat="server" />
                    <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="EndTime" ValidateEmptyText="true"
                        OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="时间格式不正确" Display="Dynamic" /></td></tr>
                <tr><td>职位内容：</td><td><FCKeditorV2:FCKeditor ID="JobContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加职位" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
