<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Pic" Title="图片管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        // Called by the upload popup (UpLoad.aspx?type=small|big) with the saved file's path.
        function UpLoadOk(type, path) {
            document.getElementById(type == "big" ? "<%= PicBig.ClientID %>" : "<%= PicSmall.ClientID %>").value = path;
            document.getElementById(type == "big" ? "PicBigPath" : "PicSmallPath").innerHTML = path;
        }
        function UpLoadOpen(type) {
            window.open("UpLoad.aspx?type=" + type, "upload", "width=420,height=160");
        }
        function PicSmallValid(source, args) {
            args.IsValid = document.getElementById("<%= PicSmall.ClientID %>").value != "无";
        }
        function PicBigValid(source, args) {
            args.IsValid = document.getElementById("<%= PicBig.ClientID %>").value != "无";
        }
    </script>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" CssClass="msg" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="PicListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h3><asp:Label ID="SearchMenuName" runat="server" /> 图片列表</h3>
            <div>分类：<asp:DropDownList ID="SearchClassList" runat="server" />
                关键字：<asp:TextBox ID="SearchKey" runat="server" />
                <asp:HiddenField ID="IsSearch" runat="server" Value="0" />
                <asp:Button ID="SearchBt" runat="server" Text="搜索" OnClick="Search_Click" CausesValidation="false" /></div>
            <asp:GridView ID="PicList" runat="server" AutoGenerateColumns="False" DataKeyNames="PicId,PicClassId" AllowPaging="True" PageSize="20"
                OnPageIndexChanging="PicList_PageIndexChanging" OnRowCancelingEdit="PicList_RowCancelingEdit" OnRowDeleting="PicList_RowDeleting"
                OnRowEditing="PicList_RowEditing" OnRowUpdating="PicList_RowUpdating" OnRowDataBound="PicList_RowDataBound" OnRowCommand="PicList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="ClassName" HeaderText="分类" HtmlEncode="true" />
                    <asp:BoundField DataField="Title" HeaderText="标题" HtmlEncode="true" />
                    <asp:TemplateField HeaderText="小图">
                        <ItemTemplate><a href="<%# Eval("PicPathBig") %>" target="_blank"><img src="<%# Eval("PicPathSmall") %>" width="60" height="45" alt="" /></a></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="AddTime" HeaderText="添加时间" />
                    <asp:TemplateField>
                        <HeaderTemplate>
                            <asp:Button ID="AddBt" runat="server" CommandName="addPic" Text="添加图文" CausesValidation="false" />
                        </HeaderTemplate>
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" CommandName="editPic" CommandArgument='<%# Eval("PicId") %>' Text="编辑" CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" CommandName="Delete" Text="删除" CausesValidation="false"
                                OnClientClick="return confirm('确定删除这条图文吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
                <EmptyDataTemplate>
                    暂无图文 <asp:Button ID="AddBt" runat="server" CommandName="addPic" Text="添加图文" CausesValidation="false" />
                </EmptyDataTemplate>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="PicSaveUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <h3><asp:Label ID="MenuName" runat="server" /> <asp:Literal ID="SaveType" runat="server" Text="添加" />图文</h3>
            <asp:HiddenField ID="EditId" runat="server" />
            <table>
                <tr><td>分类：</td><td><asp:DropDownList ID="PicClassList" runat="server" /></td></tr>
                <tr><td>标题：</td><td><asp:TextBox ID="PicTitle" runat="server" Width="400" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="PicTitle" ErrorMessage="请输入标题" Display="Dynamic" /></td></tr>
                <tr><td>小图：</td><td>
                    <asp:HyperLink ID="PicSmallHyperLink" runat="server" Target="_blank" Text="查看小图" Visible="false" />
                    <span id="PicSmallEditSpan" runat="server" visible="false">（不更换可不上传）</span>
                    <span id="PicSmallPath"></span>
                    <asp:HiddenField ID="PicSmall" runat="server" Value="无" />
                    <a href="javascript:UpLoadOpen('small');">上传小图</a>
                    <asp:CustomValidator ID="PicSmallCustomValidator" runat="server" ClientValidationFunction="PicSmallValid" ErrorMessage="请上传小图" Display="Dynamic" /></td></tr>
                <tr><td>大图：</td><td>
                    <asp:HyperLink ID="PicBigHyperLink" runat="server" Target="_blank" Text="查看大图" Visible="false" />
                    <span id="PicBigEditSpan" runat="server" visible="false">（不更换可不上传）</span>
                    <span id="PicBigPath"></span>
                    <asp:HiddenField ID="PicBig" runat="server" Value="无" />
                    <a href="javascript:UpLoadOpen('big');">上传大图</a>
                    <asp:CustomValidator ID="PicBigCustomValidator" runat="server" ClientValidationFunction="PicBigValid" ErrorMessage="请上传大图" Display="Dynamic" /></td></tr>
                <tr><td>添加时间：</td><td><asp:TextBox ID="AddTime" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="AddTime" ErrorMessage="请输入时间" Display="Dynamic" />
                    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="AddTime" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="时间格式错误" Display="Dynamic" /></td></tr>
                <tr><td>简介：</td><td><asp:TextBox ID="PicShortContent" runat="server" TextMode="MultiLine" Rows="3" Width="400" /></td></tr>
                <tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="PicContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加图文" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
