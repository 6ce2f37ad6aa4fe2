<%@ WebHandler Language="C#" Class="WebAuditReport.FederatedLogout" %>
