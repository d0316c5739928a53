<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Template" Title="模板管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>模板管理</h3>
    <asp:HiddenField ID="PostMangerName" runat="server" />
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" CssClass="msg" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:GridView ID="TemplateList" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="10"
        OnPageIndexChanging="TemplateList_PageIndexChanging" OnRowDataBound="TemplateList_RowDataBound" OnRowCommand="TemplateList_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="模板">
                <ItemTemplate>
                    <asp:CheckBox ID="TemplateCheckBox" runat="server" Enabled="false" />
                    <asp:Label ID="TemplateFolderLable" runat="server" Text='<%# Eval("Key") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:Button ID="EnabledBt" runat="server" Text="启用" CommandName="TemplateEnabled" CommandArgument='<%# Eval("Key") %>' />
                    <asp:Button ID="UpdateBt" runat="server" Text="更新" CommandName="UpdateTemplate" CommandArgument='<%# Eval("Key") %>' />
                    <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="DeleteTemplate" CommandArgument='<%# Eval("Key") %>'
                        OnClientClick="return confirm('确定删除该模板吗？');" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
