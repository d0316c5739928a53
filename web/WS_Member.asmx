<%@ WebService Language="C#" Class="WS_Member" %>
