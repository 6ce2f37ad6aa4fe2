<%@ Application Inherits="WebAuditConfig.Global" Language="C#" %>
