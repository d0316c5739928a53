<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_LogList" Title="系统日志" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>系统日志</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:GridView ID="LogList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="LogId"
        OnPageIndexChanging="LogList_PageIndexChanging" OnRowDeleting="LogList_RowDeleting" OnRowDataBound="LogList_RowDataBound">
        <PagerSettings Mode="NumericFirstLast" />
        <Columns>
            <asp:BoundField DataField="LogId" HeaderText="编号" />
            <asp:BoundField DataField="ManagerName" HeaderText="管理员" />
            <asp:BoundField DataField="Url" HeaderText="地址" />
            <asp:BoundField DataField="Info" HeaderText="操作" />
            <asp:BoundField DataField="AddTime" HeaderText="时间" />
            <asp:BoundField DataField="AddIp" HeaderText="IP" />
            <asp:TemplateField HeaderText="删除">
                <ItemTemplate>
                    <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这条日志吗？');" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
