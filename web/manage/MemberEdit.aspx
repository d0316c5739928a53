<%@ Page Language="C#" MasterPageFile="~/manage/Main.master" AutoEventWireup="true" Title="会员资料" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="PelsaVio.Data" %>
<script runat="server">
    // Read-only details of one member (the member link of MessageList.aspx).
    protected DataRow member;

    protected void Page_Load(object sender, EventArgs e)
    {
        int memberId;
        int.TryParse(Request.QueryString["MemberId"], out memberId);
        IDb db = new DbFactory().DriverDb();
        db.Open();
        member = db.TopRow("*", "memberList", string.Format("MemberId={0}", memberId), "");
        db.Close();
        MemberPanel.Visible = member != null;
        NoMember.Visible = member == null;
    }

    protected string Show(string column)
    {
        return HttpUtility.HtmlEncode((string)member[column]);
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>会员资料</h3>
    <asp:Label ID="NoMember" runat="server" CssClass="errorMsg" Text="没有这个会员。" />
    <asp:PlaceHolder ID="MemberPanel" runat="server">
    <table>
        <tr><td>编号：</td><td><%= Show("MemberId") %></td></tr>
        <tr><td>用户名：</td><td><%= Show("MemberName") %></td></tr>
        <tr><td>会员组：</td><td><%= Show("RoleTitle") %></td></tr>
        <tr><td>姓名：</td><td><%= Show("FullName") %></td></tr>
        <tr><td>性别：</td><td><%= Show("Sex") == "True" ? "男" : "女" %></td></tr>
        <tr><td>电子邮件：</td><td><%= Show("Email") %></td></tr>
        <tr><td>电话：</td><td><%= Show("Tel") %></td></tr>
        <tr><td>传真：</td><td><%= Show("Fax") %></td></tr>
        <tr><td>地址：</td><td><%= Show("Address") %></td></tr>
        <tr><td>QQ：</td><td><%= Show("QQ") %></td></tr>
        <tr><td>MSN：</td><td><%= Show("Msn") %></td></tr>
        <tr><td>注册时间：</td><td><%= Show("RegTime") %></td></tr>
        <tr><td>注册IP：</td><td><%= Show("RegIp") %></td></tr>
    </table>
    </asp:PlaceHolder>
</asp:Content>
