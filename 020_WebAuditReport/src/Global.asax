<%@ Application Inherits="WebAuditReport.Global1" Language="C#" %>
