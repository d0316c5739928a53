<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.Index" %>
<asp:Content ID="Content1" ContentPlaceHolderID="DetailContent" runat="server">
</asp:Content>
