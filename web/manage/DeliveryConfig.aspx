<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_DeliveryConfig" Title="配送方式" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>配送方式</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="DeliveryListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="DeliveryList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" DataKeyNames="DeliveryId"
                OnPageIndexChanging="DeliveryList_PageIndexChanging" OnRowDeleting="DeliveryList_RowDeleting" OnRowCommand="DeliveryList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="DeliveryId" HeaderText="编号" />
                    <asp:BoundField DataField="DeliveryName" HeaderText="配送方式" />
                    <asp:BoundField DataField="DeliveryMoney" HeaderText="费用" DataFormatString="{0:0.00}" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="AddBt" runat="server" Text="添加" CommandName="addDelivery" CausesValidation="false" />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editDelivery" CommandArgument='<%# Eval("DeliveryId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这个配送方式吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="DeliverySaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h4>当前操作：<asp:Literal ID="SaveType" runat="server" Text="添加" />配送方式</h4>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>名称：</td><td><asp:TextBox ID="DeliveryName" runat="server" MaxLength="32" />
                    <asp:RequiredFieldValidator ID="DeliveryNameRequired" runat="server" ControlToValidate="DeliveryName" ErrorMessage="请填写名称" CssClass="errorMsg" Display="Dynamic" /></td></tr>
                <tr><td>费用：</td><td><asp:TextBox ID="DeliveryMoney" runat="server" />
                    <asp:RequiredFieldValidator ID="DeliveryMoneyRequired" runat="server" ControlToValidate="DeliveryMoney" ErrorMessage="请填写费用" CssClass="errorMsg" Display="Dynamic" />
                    <asp:CompareValidator ID="DeliveryMoneyCompare" runat="server" ControlToValidate="DeliveryMoney" Operator="DataTypeCheck" Type="Double" ErrorMessage="费用须为数字" CssClass="errorMsg" Display="Dynamic" /></td></tr>
                <tr><td>说明：</td><td><FCKeditorV2:FCKeditor ID="DeliveryContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加配送" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
