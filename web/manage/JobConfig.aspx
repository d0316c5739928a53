<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Inherits="manage_JobConfig" Title="招聘设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="MenuName" runat="server" /> - 招聘设置</h3>
    <asp:UpdatePanel ID="MsgUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Label ID="Msg" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <p>招聘职位默认模板（可用 $JobName$ 职位名称、$StartTime$ 开始时间、$EndTime$ 截止时间）：</p>
    <FCKeditorV2:FCKeditor ID="JobContentTemplate" runat="server" Height="300px" />
    <p>简历默认模板：</p>
    <FCKeditorV2:FCKeditor ID="ResumeContentTemplate" runat="server" Height="300px" />
    <p><asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" /></p>
</asp:Content>
