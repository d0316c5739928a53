<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Menu" Title="栏目管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        // The link box applies to link menus (kind 901) only.
        function radioAttributer(radio) {
            document.getElementById("HrefRow").style.display = radio.value == "901" ? "" : "none";
        }
        function MenuAddHrefSet() {
            var checked = document.querySelector("#AttributerBox input:checked");
            document.getElementById("HrefRow").style.display = checked && checked.value == "901" ? "" : "none";
        }
    </script>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="MpePanel" runat="server">
                <asp:Panel ID="TitlePanel" runat="server">提示信息</asp:Panel>
                <asp:Label ID="Msg" runat="server" />
                <asp:Button ID="OkBt" runat="server" Text="确定" CausesValidation="false" />
                <asp:Button ID="CancelBt" runat="server" Text="取消" CausesValidation="false" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <h3>栏目列表</h3>
    <asp:UpdatePanel ID="MenuListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="MenuList" runat="server" AutoGenerateColumns="False" DataKeyNames="MenuId" AllowPaging="True" PageSize="20"
                OnPageIndexChanging="MenuList_PageIndexChanging" OnRowCancelingEdit="MenuList_RowCancelingEdit"
                OnRowDeleting="MenuList_RowDeleting" OnRowEditing="MenuList_RowEditing" OnRowUpdating="MenuList_RowUpdating"
                OnRowDataBound="MenuList_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="OrderId" HeaderText="排序" />
                    <asp:BoundField DataField="MenuName" HeaderText="栏目名称" />
                    <asp:TemplateField HeaderText="文件名">
                        <ItemTemplate><%# Eval("FileName") %></ItemTemplate>
                        <EditItemTemplate>
                            <asp:TextBox ID="FileName" runat="server" Text='<%# Bind("FileName") %>' />
                            <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="FileName" ValidationGroup="MenuEdit"
                                OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="文件名已存在" Display="Dynamic" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="类型">
                        <ItemTemplate>
                            <%# new PelsaVio.Web.MenuProvider().Attributer[Eval("Attributer").ToString()] %>
                            <asp:HiddenField ID="AttributerHiddenField" runat="server" Value='<%# Eval("Attributer") %>' />
                        </ItemTemplate>
                        <EditItemTemplate>
                            <%# new PelsaVio.Web.MenuProvider().Attributer[Eval("Attributer").ToString()] %>
                            <asp:HiddenField ID="AttributerHiddenField" runat="server" Value='<%# Eval("Attributer") %>' />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="位置">
                        <ItemTemplate><%# new PelsaVio.Web.MenuProvider().Location[Eval("Location").ToString()] %></ItemTemplate>
                        <EditItemTemplate>
                            <asp:DropDownList ID="LocationList" runat="server" />
                            <asp:HiddenField ID="LocationHiddenField" runat="server" Value='<%# Eval("Location") %>' />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:CheckBoxField DataField="Encrypt" HeaderText="会员可见" />
                    <asp:CheckBoxField DataField="Show" HeaderText="显示" />
                    <asp:TemplateField HeaderText="打开方式">
                        <ItemTemplate><%# new PelsaVio.Web.MenuProvider().Target[Eval("Target").ToString()] %></ItemTemplate>
                        <EditItemTemplate>
                            <asp:DropDownList ID="TargetList" runat="server" />
                            <asp:HiddenField ID="TargetHiddenField" runat="server" Value='<%# Eval("Target") %>' />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Href" HeaderText="链接地址" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" CommandName="Edit" Text="编辑" CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" CommandName="Delete" Text="删除" CausesValidation="false"
                                OnClientClick="return confirm('删除栏目将同时删除栏目下的所有内容，确定删除吗？');" />
                        </ItemTemplate>
                        <EditItemTemplate>
                            <asp:Button ID="UpdateBt" runat="server" CommandName="Update" Text="更新" ValidationGroup="MenuEdit" />
                            <asp:Button ID="CancelEditBt" runat="server" CommandName="Cancel" Text="取消" CausesValidation="false" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <h3>添加栏目</h3>
    <asp:UpdatePanel ID="MenuAddUpdatePanel" runat="server" OnInit="MenuAddUpdatePanel_Init">
        <ContentTemplate>
            <table>
                <tr><td>栏目名称：</td><td><asp:TextBox ID="MenuName" runat="server" />
                    <asp:RequiredFieldValidator ID="MenuNameValidator1" runat="server" ControlToValidate="MenuName" ValidationGroup="MenuAdd" ErrorMessage="请输入栏目名称" Display="Dynamic" /></td></tr>
                <tr><td>文件名：</td><td><asp:TextBox ID="FileName" runat="server" MaxLength="32" />
                    <asp:RequiredFieldValidator ID="FileNameRequiredFieldValidator" runat="server" ControlToValidate="FileName" ValidationGroup="MenuAdd" ErrorMessage="请输入文件名" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="FileName" ValidationGroup="MenuAdd"
                        ValidationExpression="^[A-Za-z0-9_]+$" ErrorMessage="文件名只能由字母、数字和下划线组成" Display="Dynamic" />
                    <asp:CustomValidator ID="FileNameCustomValidator" runat="server" ControlToValidate="FileName" ValidationGroup="MenuAdd"
                        OnServerValidate="FileNameCustomValidator_ServerValidate" ErrorMessage="文件名已存在" Display="Dynamic" /></td></tr>
                <tr><td>排序：</td><td><asp:TextBox ID="OrderId" runat="server" Text="0" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="OrderId" ValidationGroup="MenuAdd" ErrorMessage="请输入排序" Display="Dynamic" />
                    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="OrderId" ValidationGroup="MenuAdd"
                        ValidationExpression="^[0-9]+$" ErrorMessage="排序只能是数字" Display="Dynamic" /></td></tr>
                <tr><td>位置：</td><td><asp:RadioButtonList ID="LocationList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
                    <asp:RequiredFieldValidator ID="LocationValidator" runat="server" ControlToValidate="LocationList" ValidationGroup="MenuAdd" ErrorMessage="请选择位置" Display="Dynamic" /></td></tr>
                <tr><td>类型：</td><td><span id="AttributerBox"><asp:RadioButtonList ID="AttributerList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></span>
                    <asp:RequiredFieldValidator ID="AttributerValidator" runat="server" ControlToValidate="AttributerList" ValidationGroup="MenuAdd" ErrorMessage="请选择类型" Display="Dynamic" /></td></tr>
                <tr id="HrefRow"><td>链接地址：</td><td><asp:TextBox ID="Href" runat="server" Width="300" />
                    （站内链接请带上语言参数 Language=<asp:Literal ID="MenuHrefLanguage" runat="server" />）</td></tr>
                <tr><td>会员可见：</td><td><asp:RadioButtonList ID="Encrypt" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0" Selected="True">否</asp:ListItem></asp:RadioButtonList></td></tr>
                <tr><td>显示：</td><td><asp:RadioButtonList ID="Show" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Value="1" Selected="True">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></td></tr>
                <tr><td>打开方式：</td><td><asp:RadioButtonList ID="TargetList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
                <tr><td></td><td><asp:Button ID="Add" runat="server" Text="添加栏目" OnClick="Add_Click" ValidationGroup="MenuAdd" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
