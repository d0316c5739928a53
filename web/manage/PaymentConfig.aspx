<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_PaymentConfig" Title="支付方式" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>支付方式</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="PaymentListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="PaymentList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" DataKeyNames="PaymentId"
                OnPageIndexChanging="PaymentList_PageIndexChanging" OnRowDeleting="PaymentList_RowDeleting" OnRowCommand="PaymentList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="PaymentId" HeaderText="编号" />
                    <asp:BoundField DataField="PaymentName" HeaderText="支付方式" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="AddBt" runat="server" Text="添加" CommandName="addPayment" CausesValidation="false" />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editPayment" CommandArgument='<%# Eval("PaymentId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这个支付方式吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="PaymentSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h4>当前操作：<asp:Literal ID="SaveType" runat="server" Text="添加" />支付方式</h4>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>名称：</td><td><asp:TextBox ID="PaymentName" runat="server" MaxLength="32" />
                    <asp:RequiredFieldValidator ID="PaymentNameRequired" runat="server" ControlToValidate="PaymentName" ErrorMessage="请填写名称" CssClass="errorMsg" Display="Dynamic" /></td></tr>
                <tr><td>说明：</td><td><FCKeditorV2:FCKeditor ID="PaymentContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加支付" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
