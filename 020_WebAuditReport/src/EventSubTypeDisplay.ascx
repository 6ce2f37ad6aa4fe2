<%@ Control Language="C#" Inherits="WebAuditReport.EventSubTypeDisplay" %>

