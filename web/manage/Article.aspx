<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Article" Title="文章管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="MenuName" runat="server" /> - 文章管理</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <div>
        搜索<asp:Label ID="SearchMenuName" runat="server" />：
        <asp:DropDownList ID="SearchClassList" runat="server" />
        <asp:TextBox ID="SearchKey" runat="server" />
        <asp:Button ID="SearchBt" runat="server" Text="搜索" CausesValidation="false" OnClick="Search_Click" />
    </div>
    <asp:UpdatePanel ID="ArticleListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:HiddenField ID="IsSearch" runat="server" Value="0" />
            <asp:GridView ID="ArticleList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="ArticleId,ArticleClassId"
                OnPageIndexChanging="ArticleList_PageIndexChanging" OnRowCancelingEdit="ArticleList_RowCancelingEdit"
                OnRowDeleting="ArticleList_RowDeleting" OnRowEditing="ArticleList_RowEditing" OnRowUpdating="ArticleList_RowUpdating"
                OnRowDataBound="ArticleList_RowDataBound" OnRowCommand="ArticleList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="ClassName" HeaderText="分类" />
                    <asp:BoundField DataField="Title" HeaderText="标题" />
                    <asp:BoundField DataField="Author" HeaderText="作者" />
                    <asp:BoundField DataField="AddTime" HeaderText="时间" />
                    <asp:TemplateField>
                        <HeaderTemplate>
                            <asp:Button ID="AddBt" runat="server" Text="添加文章" CommandName="addArticle" CausesValidation="false" />
                        </HeaderTemplate>
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editArticle" CommandArgument='<%# Eval("ArticleId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这篇文章吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="ArticleSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h4><asp:Label ID="SaveType" runat="server" Text="添加" />文章</h4>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>分类：</td><td><asp:DropDownList ID="ArticleClassList" runat="server" /></td></tr>
                <tr><td>标题：</td><td><asp:TextBox ID="ArticleTitle" runat="server" Width="400" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ArticleTitle" ValidationGroup="Save" Display="Dynamic" ErrorMessage="请填写标题" /></td></tr>
                <tr><td>作者：</td><td><asp:TextBox ID="Author" runat="server" /></td></tr>
                <tr><td>时间：</td><td><asp:TextBox ID="AddTime" runat="server" />
                    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="AddTime" ValidateEmptyText="true" ValidationGroup="Save" Display="Dynamic" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="时间格式不正确" /></td></tr>
                <tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="ArticleContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加文章" ValidationGroup="Save" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
