<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_ProductList" Title="产品管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        // The upload popup (UpLoad.aspx?type=small|big) calls UpLoadOk(type, path) when the picture is saved.
        function UpLoadOpen(type) {
            window.open("UpLoad.aspx?type=" + type, "upload", "width=420,height=220,resizable=yes");
            return false;
        }
        function UpLoadOk(type, path) {
            var small = type == "small";
            document.getElementById(small ? "<%= PicSmall.ClientID %>" : "<%= PicBig.ClientID %>").value = path;
            document.getElementById(small ? "PicSmallPath" : "PicBigPath").innerHTML = path;
        }
        function PicSmallValidate(source, args) {
            args.IsValid = document.getElementById("<%= PicSmall.ClientID %>").value != "无";
        }
        function PicBigValidate(source, args) {
            args.IsValid = document.getElementById("<%= PicBig.ClientID %>").value != "无";
        }
        // Shows the rows of the attributes in use (the first AttributeNum of 15).
        function attributeTrLabelShow() {
            var n = parseInt(document.getElementById("<%= AttributeNum.ClientID %>").value, 10) || 0;
            for (var i = 0; i < 15; i++)
                document.getElementById("AttributeTr" + i).style.display = i < n ? "" : "none";
        }
    </script>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <h3><asp:Label ID="SearchMenuName" runat="server" /> - 产品搜索</h3>
    <asp:HiddenField ID="IsSearch" runat="server" Value="0" />
    分类：<asp:DropDownList ID="SearchClassList" runat="server" />
    关键字：<asp:TextBox ID="SearchKey" runat="server" />
    <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" CausesValidation="false" />
    <asp:UpdatePanel ID="ProductListUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:GridView ID="ProductList" runat="server" AutoGenerateColumns="False" DataKeyNames="ProductId,ProductClassId" AllowPaging="True" PageSize="20"
                ShowHeaderWhenEmpty="True" OnPageIndexChanging="ProductList_PageIndexChanging" OnRowCancelingEdit="ProductList_RowCancelingEdit"
                OnRowDeleting="ProductList_RowDeleting" OnRowEditing="ProductList_RowEditing" OnRowUpdating="ProductList_RowUpdating"
                OnRowDataBound="ProductList_RowDataBound" OnRowCommand="ProductList_RowCommand">
                <Columns>
                    <asp:BoundField DataField="ClassName" HeaderText="分类" />
                    <asp:BoundField DataField="ProductName" HeaderText="产品名称" />
                    <asp:TemplateField HeaderText="图片">
                        <ItemTemplate><a href="<%# Eval("PicPathBig") %>" target="_blank"><img src="<%# Eval("PicPathSmall") %>" width="50" height="50" alt="" /></a></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="AddTime" HeaderText="添加时间" />
                    <asp:TemplateField>
                        <HeaderTemplate>
                            <asp:Button ID="AddBt" runat="server" CommandName="addProduct" Text="添加产品" CausesValidation="false" />
                        </HeaderTemplate>
                        <ItemTemplate>
                            <asp:Button ID="EditBt" runat="server" CommandName="editProduct" CommandArgument='<%# Eval("ProductId") %>' Text="编辑" CausesValidation="false" />
                            <asp:Button ID="DelBt" runat="server" CommandName="Delete" Text="删除" CausesValidation="false"
                                OnClientClick="return confirm('确定删除该产品吗？');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="ProductSaveUpdatePanel" runat="server" UpdateMode="Conditional" OnInit="ProductSaveUpdatePanel_Init">
        <ContentTemplate>
            <h3><asp:Label ID="MenuName" runat="server" /> - <asp:Label ID="SaveType" runat="server" Text="添加" />产品</h3>
            <asp:HiddenField ID="EditId" runat="server" />
            <asp:HiddenField ID="AttributeNum" runat="server" Value="0" />
            <table>
                <tr><td>分类：</td><td><asp:DropDownList ID="ProductClassList" runat="server" /></td></tr>
                <tr><td>产品名称：</td><td><asp:TextBox ID="ProductName" runat="server" Width="300" />
                    <asp:RequiredFieldValidator ID="ProductNameValidator" runat="server" ControlToValidate="ProductName" ErrorMessage="请输入产品名称" Display="Dynamic" /></td></tr>
                <tr><td>产品编号：</td><td><asp:TextBox ID="ProductNumber" runat="server" MaxLength="32" /></td></tr>
                <tr><td>价格：</td><td><asp:TextBox ID="Price" runat="server" />
                    <asp:RequiredFieldValidator ID="PriceValidator" runat="server" ControlToValidate="Price" ErrorMessage="请输入价格" Display="Dynamic" />
                    <asp:CompareValidator ID="PriceCompareValidator" runat="server" ControlToValidate="Price" Operator="DataTypeCheck" Type="Double" ErrorMessage="价格应为数字" Display="Dynamic" /></td></tr>
                <tr><td>小图：</td><td>
                    <asp:HiddenField ID="PicSmall" runat="server" Value="无" />
                    <asp:HyperLink ID="PicSmallHyperLink" runat="server" Target="_blank" Text="查看小图" Visible="false" />
                    <span id="PicSmallEditSpan" runat="server" visible="false">（不更换图片可不上传）</span>
                    <span id="PicSmallPath"></span>
                    <a href="UpLoad.aspx?type=small" onclick="return UpLoadOpen('small');">上传小图</a>
                    <asp:CustomValidator ID="PicSmallCustomValidator" runat="server" ClientValidationFunction="PicSmallValidate" ErrorMessage="请上传小图" Display="Dynamic" /></td></tr>
                <tr><td>大图：</td><td>
                    <asp:HiddenField ID="PicBig" runat="server" Value="无" />
                    <asp:HyperLink ID="PicBigHyperLink" runat="server" Target="_blank" Text="查看大图" Visible="false" />
                    <span id="PicBigEditSpan" runat="server" visible="false">（不更换图片可不上传）</span>
                    <span id="PicBigPath"></span>
                    <a href="UpLoad.aspx?type=big" onclick="return UpLoadOpen('big');">上传大图</a>
                    <asp:CustomValidator ID="PicBigCustomValidator" runat="server" ClientValidationFunction="PicBigValidate" ErrorMessage="请上传大图" Display="Dynamic" /></td></tr>
                <tr id="AttributeTr0"><td><asp:Label ID="AttributeName0" runat="server" />：</td><td><asp:TextBox ID="Attribute0" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr1"><td><asp:Label ID="AttributeName1" runat="server" />：</td><td><asp:TextBox ID="Attribute1" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr2"><td><asp:Label ID="AttributeName2" runat="server" />：</td><td><asp:TextBox ID="Attribute2" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr3"><td><asp:Label ID="AttributeName3" runat="server" />：</td><td><asp:TextBox ID="Attribute3" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr4"><td><asp:Label ID="AttributeName4" runat="server" />：</td><td><asp:TextBox ID="Attribute4" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr5"><td><asp:Label ID="AttributeName5" runat="server" />：</td><td><asp:TextBox ID="Attribute5" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr6"><td><asp:Label ID="AttributeName6" runat="server" />：</td><td><asp:TextBox ID="Attribute6" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr7"><td><asp:Label ID="AttributeName7" runat="server" />：</td><td><asp:TextBox ID="Attribute7" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr8"><td><asp:Label ID="AttributeName8" runat="server" />：</td><td><asp:TextBox ID="Attribute8" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr9"><td><asp:Label ID="AttributeName9" runat="server" />：</td><td><asp:TextBox ID="Attribute9" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr10"><td><asp:Label ID="AttributeName10" runat="server" />：</td><td><asp:TextBox ID="Attribute10" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr11"><td><asp:Label ID="AttributeName11" runat="server" />：</td><td><asp:TextBox ID="Attribute11" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr12"><td><asp:Label ID="AttributeName12" runat="server" />：</td><td><asp:TextBox ID="Attribute12" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr13"><td><asp:Label ID="AttributeName13" runat="server" />：</td><td><asp:TextBox ID="Attribute13" runat="server" Width="300" /></td></tr>
                <tr id="AttributeTr14"><td><asp:Label ID="AttributeName14" runat="server" />：</td><td><asp:TextBox ID="Attribute14" runat="server" Width="300" /></td></tr>
                <tr><td></td><td><asp:CustomValidator ID="AttributeValidator" runat="server" OnServerValidate="AttributeValidator_ServerValidate" Display="Dynamic" /></td></tr>
                <tr><td>添加时间：</td><td><asp:TextBox ID="AddTime" runat="server" />
                    <asp:CustomValidator ID="TimeCustomValidator" runat="server" OnServerValidate="TimeCustomValidator_ServerValidate" ErrorMessage="时间格式错误" Display="Dynamic" /></td></tr>
                <tr><td>简介：</td><td><asp:TextBox ID="ProductShortContent" runat="server" TextMode="MultiLine" Rows="3" Width="400" /></td></tr>
                <tr><td>详细内容：</td><td><FCKeditorV2:FCKeditor ID="ProductContent" runat="server" Height="300px" /></td></tr>
                <tr><td></td><td><asp:Button ID="Save" runat="server" Text="添加产品" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
