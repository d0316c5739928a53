<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_Message" Title="留言设置" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function attributeTrShow(list) {
            var n = parseInt(list.value, 10);
            for (var i = 0; i < 15; i++) document.getElementById('attributeTr' + i).style.display = i < n ? '' : 'none';
        }
        function attributeTrLoad() { attributeTrShow(document.getElementById('<%= FieldNum.ClientID %>')); }
    </script>
    <h3><asp:Label ID="MenuName" runat="server" /> - 留言设置</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" CssClass="msg" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="AttributeUpdatePanel" runat="server" OnInit="AttributeUpdatePanel_Init">
        <ContentTemplate>
        <asp:HiddenField ID="MessageConfigId" runat="server" />
        <p>留言列表：<asp:DropDownList ID="Secrecy" runat="server">
                <asp:ListItem Value="0">公开</asp:ListItem><asp:ListItem Value="1">审核后公开</asp:ListItem><asp:ListItem Value="2">不公开</asp:ListItem>
            </asp:DropDownList>
            表单字段数：<asp:DropDownList ID="FieldNum" runat="server"><asp:ListItem>0</asp:ListItem><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem></asp:DropDownList>
            <asp:CustomValidator ID="CustomValidator1" runat="server" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="请填写每个字段的名称" Display="Dynamic" /></p>
        <p>标题和内容是固定字段；以下为附加字段（验证表达式可在常用表达式中点选）。</p>
        <table>
            <tr><th>序号</th><th>字段名称</th><th>必填</th><th>验证表达式（正则）</th><th>验证失败提示</th></tr>
            <tr id="attributeTr0"><td>1</td><td><asp:TextBox ID="Field0" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required0" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression0" runat="server" /><asp:Panel ID="RegexPanel0" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender0" runat="server" TargetControlID="RegularExpression0" PopupControlID="RegexPanel0" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg0" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr1"><td>2</td><td><asp:TextBox ID="Field1" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required1" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression1" runat="server" /><asp:Panel ID="RegexPanel1" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender1" runat="server" TargetControlID="RegularExpression1" PopupControlID="RegexPanel1" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg1" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr2"><td>3</td><td><asp:TextBox ID="Field2" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required2" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression2" runat="server" /><asp:Panel ID="RegexPanel2" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender2" runat="server" TargetControlID="RegularExpression2" PopupControlID="RegexPanel2" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg2" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr3"><td>4</td><td><asp:TextBox ID="Field3" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required3" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression3" runat="server" /><asp:Panel ID="RegexPanel3" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender3" runat="server" TargetControlID="RegularExpression3" PopupControlID="RegexPanel3" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg3" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr4"><td>5</td><td><asp:TextBox ID="Field4" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required4" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression4" runat="server" /><asp:Panel ID="RegexPanel4" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList4" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender4" runat="server" TargetControlID="RegularExpression4" PopupControlID="RegexPanel4" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg4" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr5"><td>6</td><td><asp:TextBox ID="Field5" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required5" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression5" runat="server" /><asp:Panel ID="RegexPanel5" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList5" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender5" runat="server" TargetControlID="RegularExpression5" PopupControlID="RegexPanel5" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg5" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr6"><td>7</td><td><asp:TextBox ID="Field6" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required6" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression6" runat="server" /><asp:Panel ID="RegexPanel6" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList6" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender6" runat="server" TargetControlID="RegularExpression6" PopupControlID="RegexPanel6" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg6" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr7"><td>8</td><td><asp:TextBox ID="Field7" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required7" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression7" runat="server" /><asp:Panel ID="RegexPanel7" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList7" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender7" runat="server" TargetControlID="RegularExpression7" PopupControlID="RegexPanel7" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg7" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr8"><td>9</td><td><asp:TextBox ID="Field8" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required8" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression8" runat="server" /><asp:Panel ID="RegexPanel8" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList8" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender8" runat="server" TargetControlID="RegularExpression8" PopupControlID="RegexPanel8" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg8" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr9"><td>10</td><td><asp:TextBox ID="Field9" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required9" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression9" runat="server" /><asp:Panel ID="RegexPanel9" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList9" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender9" runat="server" TargetControlID="RegularExpression9" PopupControlID="RegexPanel9" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg9" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr10"><td>11</td><td><asp:TextBox ID="Field10" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required10" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression10" runat="server" /><asp:Panel ID="RegexPanel10" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList10" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender10" runat="server" TargetControlID="RegularExpression10" PopupControlID="RegexPanel10" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg10" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr11"><td>12</td><td><asp:TextBox ID="Field11" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required11" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression11" runat="server" /><asp:Panel ID="RegexPanel11" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList11" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender11" runat="server" TargetControlID="RegularExpression11" PopupControlID="RegexPanel11" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg11" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr12"><td>13</td><td><asp:TextBox ID="Field12" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required12" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression12" runat="server" /><asp:Panel ID="RegexPanel12" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList12" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender12" runat="server" TargetControlID="RegularExpression12" PopupControlID="RegexPanel12" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg12" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr13"><td>14</td><td><asp:TextBox ID="Field13" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required13" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression13" runat="server" /><asp:Panel ID="RegexPanel13" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList13" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender13" runat="server" TargetControlID="RegularExpression13" PopupControlID="RegexPanel13" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg13" runat="server" MaxLength="100" /></td></tr>
            <tr id="attributeTr14"><td>15</td><td><asp:TextBox ID="Field14" runat="server" MaxLength="50" /></td><td><asp:CheckBox ID="Required14" runat="server" /></td>
                <td><asp:TextBox ID="RegularExpression14" runat="server" /><asp:Panel ID="RegexPanel14" runat="server" CssClass="regexPopup"><asp:RadioButtonList ID="RadioButtonList14" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RegularExpressionList_SelectedIndexChanged" RepeatLayout="Flow" RepeatDirection="Horizontal" /></asp:Panel>
                    <ajaxToolkit:PopupControlExtender ID="PopupControlExtender14" runat="server" TargetControlID="RegularExpression14" PopupControlID="RegexPanel14" Position="Bottom" /></td><td><asp:TextBox ID="RegularExpressionMsg14" runat="server" MaxLength="100" /></td></tr>
        </table>
        <p><asp:Button ID="Save" runat="server" Text="保存设置" OnClick="Save_Click" /></p>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
