<%@ WebService Language="C#" Class="WS_Vote" %>
