<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.Action" %>
