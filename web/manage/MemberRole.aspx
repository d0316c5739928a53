<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_MemberRole" Title="会员组" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <style type="text/css">.hide { display: none; } .errorMsg { color: red; }</style>
    <script type="text/javascript">
        // The tree's own checkboxes may carry the node text (with its action boxes) as title: drop it.
        function clearCheckboxTitle() {
            var boxes = document.getElementsByTagName("input");
            for (var i = 0; i < boxes.length; i++)
                if (boxes[i].type == "checkbox") boxes[i].removeAttribute("title");
        }
        // A node's box checked or cleared: the same for every box below that node.
        function OnTreeNodeChecked() {
            var e = window.event, box = e ? (e.target || e.srcElement) : null;
            if (!box || box.type != "checkbox") return;
            var table = box.parentNode;
            while (table && table.tagName != "TABLE") table = table.parentNode;
            var below = table ? table.nextSibling : null;
            while (below && below.nodeType != 1) below = below.nextSibling;
            if (!below || (below.tagName != "DIV" && below.tagName != "SPAN")) return;
            var inner = below.getElementsByTagName("input");
            for (var i = 0; i < inner.length; i++)
                if (inner[i].type == "checkbox") inner[i].checked = box.checked;
        }
    </script>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <h3>添加会员组</h3>
    <p>组名称：<asp:TextBox ID="AddRoleTitle" runat="server" MaxLength="32" />
        <asp:RequiredFieldValidator ID="AddRoleTitleRequired" runat="server" ControlToValidate="AddRoleTitle" ErrorMessage="请输入组名称" Display="Dynamic" ValidationGroup="AddRole" />
        <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="AddRoleTitle" OnServerValidate="CustomValidator1_ServerValidate1" ErrorMessage="此组名称已存在" Display="Dynamic" ValidationGroup="AddRole" />
        <asp:Button ID="AddClass" runat="server" Text="添加" OnClick="AddClass_Click" ValidationGroup="AddRole" /></p>
    <h3>会员组列表</h3>
    <asp:UpdatePanel ID="MemberRoleListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="MemberRoleList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="RoleId"
                OnPageIndexChanging="MemberRoleList_PageIndexChanging" OnRowCancelingEdit="MemberRoleList_RowCancelingEdit" OnRowDeleting="MemberRoleList_RowDeleting"
                OnRowEditing="MemberRoleList_RowEditing" OnRowUpdating="MemberRoleList_RowUpdating" OnRowDataBound="MemberRoleList_RowDataBound" OnRowCommand="MemberRoleList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="RoleId" HeaderText="ID" />
                    <asp:BoundField DataField="Title" HeaderText="组名称" />
                    <asp:BoundField DataField="AddTime" HeaderText="添加时间" />
                    <asp:BoundField DataField="UpTime" HeaderText="更新时间" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" CommandName="editMemberRole" CommandArgument='<%# Eval("RoleId") %>' Text="权限设置" CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除此组吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="MemberRoleEditUpdatePanel" runat="server" UpdateMode="Conditional" OnInit="MemberRoleEditUpdatePanel_Init">
        <ContentTemplate>
            <asp:Panel ID="MemberRoleEditPanel" runat="server" CssClass="hide">
                <h3>会员组权限</h3>
                <asp:HiddenField ID="EditId" runat="server" />
                <table>
                    <tr><td>组ID：</td><td><asp:Label ID="RoleId" runat="server" /></td></tr>
                    <tr><td>组名称：</td><td><asp:TextBox ID="RoleTitle" runat="server" MaxLength="32" /></td></tr>
                    <tr><td>添加时间：</td><td><asp:Label ID="AddTime" runat="server" /></td></tr>
                    <tr><td>浏览权限：</td><td><asp:TreeView ID="MemberTreeView" runat="server" ShowCheckBoxes="All" ShowLines="true" /></td></tr>
                    <tr><td></td><td><asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" ValidationGroup="EditRole" /></td></tr>
                </table>
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
