<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Vote" Title="投票调查" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>投票调查</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="VoteListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="VoteList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" DataKeyNames="VoteId"
                OnPageIndexChanging="VoteList_PageIndexChanging" OnRowCancelingEdit="VoteList_RowCancelingEdit" OnRowDeleting="VoteList_RowDeleting"
                OnRowEditing="VoteList_RowEditing" OnRowUpdating="VoteList_RowUpdating" OnRowDataBound="VoteList_RowDataBound" OnRowCommand="VoteList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="VoteId" HeaderText="编号" />
                    <asp:BoundField DataField="Title" HeaderText="标题" />
                    <asp:CheckBoxField DataField="Type" HeaderText="多选" />
                    <asp:CheckBoxField DataField="Locked" HeaderText="锁定" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="AddBt" runat="server" Text="添加" CommandName="addVote" CausesValidation="false" />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editVote" CommandArgument='<%# Eval("VoteId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这个投票吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <%-- Inline (a span): inside a div Mono indents the text of a multi-line TextBox, and the browser would post the tabs back --%>
    <asp:UpdatePanel ID="VoteSaveUpdatePanel" runat="server" UpdateMode="Conditional" RenderMode="Inline">
        <ContentTemplate>
            <h4>当前操作：<asp:Literal ID="SaveType" runat="server" Text="添加" />投票</h4>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>标题：</td><td><asp:TextBox ID="VoteTitle" runat="server" MaxLength="32" Width="300" /></td></tr>
                <tr><td>类型：</td><td><asp:RadioButtonList ID="TypeList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Value="false" Text="单选" Selected="True" /><asp:ListItem Value="true" Text="多选" /></asp:RadioButtonList></td></tr>
                <tr><td>锁定：</td><td><asp:RadioButtonList ID="LockedList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Value="false" Text="否" Selected="True" /><asp:ListItem Value="true" Text="是" /></asp:RadioButtonList></td></tr>
                <tr><td>选项（每行一个）：</td><td><asp:TextBox ID="LabelStr" runat="server" TextMode="MultiLine" Rows="8" Width="300" /></td></tr>
                <tr><td>票数（每行一个，与选项对应）：</td><td><asp:TextBox ID="ValueStr" runat="server" TextMode="MultiLine" Rows="8" Width="100" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加投票" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
