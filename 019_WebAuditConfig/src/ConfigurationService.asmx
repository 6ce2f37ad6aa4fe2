<%@ WebService Language="C#" Class="WebAuditConfig.ConfigurationService" %>
