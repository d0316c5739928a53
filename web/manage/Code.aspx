<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Code" EnableSessionState="True" %>
