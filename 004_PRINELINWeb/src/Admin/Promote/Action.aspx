<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Promote.Action" %>
