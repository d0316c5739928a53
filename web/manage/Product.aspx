<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Product" Title="产品属性" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        // Shows the caption rows of the attributes in use (the first n of 15).
        function attributeTrShow(list) {
            var n = parseInt(list.value, 10);
            for (var i = 0; i < 15; i++)
                document.getElementById("AttributeTr" + i).style.display = i < n ? "" : "none";
        }
        function attributeTrLoad() {
            attributeTrShow(document.getElementById("<%= AttributeNum.ClientID %>"));
        }
    </script>
    <h3><asp:Label ID="MenuName" runat="server" /> - 产品属性</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate><asp:Label ID="Msg" runat="server" CssClass="msg" /></ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="AttributeUpdatePanel" runat="server" OnInit="AttributeUpdatePanel_Init">
        <ContentTemplate>
            <asp:HiddenField ID="ProductConfigId" runat="server" />
            <table>
                <tr><td>属性个数：</td><td><asp:DropDownList ID="AttributeNum" runat="server"><asp:ListItem>0</asp:ListItem><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem></asp:DropDownList></td></tr>
                <tr id="AttributeTr0"><td>属性1名称：</td><td><asp:TextBox ID="Attribute0" runat="server" /></td></tr>
                <tr id="AttributeTr1"><td>属性2名称：</td><td><asp:TextBox ID="Attribute1" runat="server" /></td></tr>
                <tr id="AttributeTr2"><td>属性3名称：</td><td><asp:TextBox ID="Attribute2" runat="server" /></td></tr>
                <tr id="AttributeTr3"><td>属性4名称：</td><td><asp:TextBox ID="Attribute3" runat="server" /></td></tr>
                <tr id="AttributeTr4"><td>属性5名称：</td><td><asp:TextBox ID="Attribute4" runat="server" /></td></tr>
                <tr id="AttributeTr5"><td>属性6名称：</td><td><asp:TextBox ID="Attribute5" runat="server" /></td></tr>
                <tr id="AttributeTr6"><td>属性7名称：</td><td><asp:TextBox ID="Attribute6" runat="server" /></td></tr>
                <tr id="AttributeTr7"><td>属性8名称：</td><td><asp:TextBox ID="Attribute7" runat="server" /></td></tr>
                <tr id="AttributeTr8"><td>属性9名称：</td><td><asp:TextBox ID="Attribute8" runat="server" /></td></tr>
                <tr id="AttributeTr9"><td>属性10名称：</td><td><asp:TextBox ID="Attribute9" runat="server" /></td></tr>
                <tr id="AttributeTr10"><td>属性11名称：</td><td><asp:TextBox ID="Attribute10" runat="server" /></td></tr>
                <tr id="AttributeTr11"><td>属性12名称：</td><td><asp:TextBox ID="Attribute11" runat="server" /></td></tr>
                <tr id="AttributeTr12"><td>属性13名称：</td><td><asp:TextBox ID="Attribute12" runat="server" /></td></tr>
                <tr id="AttributeTr13"><td>属性14名称：</td><td><asp:TextBox ID="Attribute13" runat="server" /></td></tr>
                <tr id="AttributeTr14"><td>属性15名称：</td><td><asp:TextBox ID="Attribute14" runat="server" /></td></tr>
                <tr><td></td><td><asp:CustomValidator ID="CustomValidator1" runat="server" OnServerValidate="CustomValidator1_ServerValidate"
                    ErrorMessage="请填写每个属性的名称" Display="Dynamic" CssClass="errorMsg" />
                    <asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
