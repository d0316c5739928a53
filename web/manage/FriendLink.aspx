<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_FriendLink" Title="友情链接" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>友情链接</h3>
    <script type="text/javascript">
        function radioFriendLinkLoad() {
            var logo = document.getElementById('<%= TypeList.ClientID %>_1');
            var row = document.getElementById('PicLogoRow');
            if (logo && row) row.style.display = logo.checked ? '' : 'none';
        }
        function PicLogoUpLoad() {
            window.open('UpLoad.aspx?type=logo&thisPath=FriendLink', 'UpLoad', 'width=420,height=160');
        }
        // called by the UpLoad.aspx popup with the uploaded file's path
        function UpLoadOk(type, path) {
            document.getElementById('<%= PicLogo.ClientID %>').value = path;
            document.getElementById('PicLogoNew').innerHTML = path;
        }
        function PicLogoValidate(source, args) {
            var logo = document.getElementById('<%= TypeList.ClientID %>_1');
            var path = document.getElementById('<%= PicLogo.ClientID %>').value;
            args.IsValid = !(logo && logo.checked && (path == '' || path == '无'));
        }
    </script>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="FriendLinkListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="FriendLinkList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" DataKeyNames="FriendLinkId"
                OnPageIndexChanging="FriendLinkList_PageIndexChanging" OnRowCancelingEdit="FriendLinkList_RowCancelingEdit" OnRowDeleting="FriendLinkList_RowDeleting"
                OnRowEditing="FriendLinkList_RowEditing" OnRowUpdating="FriendLinkList_RowUpdating" OnRowDataBound="FriendLinkList_RowDataBound" OnRowCommand="FriendLinkList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="FriendLinkId" HeaderText="编号" />
                    <asp:BoundField DataField="Title" HeaderText="标题" />
                    <asp:CheckBoxField DataField="Type" HeaderText="图片链接" />
                    <asp:BoundField DataField="Url" HeaderText="地址" />
                    <asp:BoundField DataField="LogoPath" HeaderText="Logo" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="AddBt" runat="server" Text="添加" CommandName="addFriendLink" CausesValidation="false" />
                            <asp:Button ID="EditBt" runat="server" Text="编辑" CommandName="editFriendLink" CommandArgument='<%# Eval("FriendLinkId") %>' CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" Text="删除" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('确定删除这个链接吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="FriendLinkSaveUpdatePanel" runat="server" UpdateMode="Conditional" OnInit="FriendLinkSaveUpdatePanel_Init">
        <ContentTemplate>
            <h4>当前操作：<asp:Literal ID="SaveType" runat="server" Text="添加" />链接</h4>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>类型：</td><td><asp:RadioButtonList ID="TypeList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" onclick="radioFriendLinkLoad();">
                    <asp:ListItem Value="false" Text="文字链接" Selected="True" /><asp:ListItem Value="true" Text="图片链接" /></asp:RadioButtonList></td></tr>
                <tr><td>标题：</td><td><asp:TextBox ID="FriendLinkTitle" runat="server" MaxLength="32" Width="300" />
                    <asp:CustomValidator ID="CustomValidator1" runat="server" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="文字链接的标题不能为空" CssClass="errorMsg" /></td></tr>
                <tr id="PicLogoRow"><td>Logo：</td><td>
                    <asp:HiddenField ID="PicLogo" runat="server" Value="无" />
                    <span id="PicLogoEditSpan" runat="server" visible="false">当前：<asp:HyperLink ID="PicLogoHyperLink" runat="server" Target="_blank" Text="查看" /></span>
                    <span id="PicLogoNew"></span>
                    <input type="button" value="上传Logo" onclick="PicLogoUpLoad();" />
                    <asp:CustomValidator ID="PicLogoCustomValidator" runat="server" ClientValidationFunction="PicLogoValidate" ErrorMessage="请上传Logo" CssClass="errorMsg" /></td></tr>
                <tr><td>地址：</td><td><asp:TextBox ID="Url" runat="server" MaxLength="100" Width="400" Text="http://" /></td></tr>
                <tr><td>说明：</td><td><asp:TextBox ID="friendLinkDescribe" runat="server" MaxLength="100" Width="400" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加链接" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
