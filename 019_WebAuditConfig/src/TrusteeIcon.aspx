<%@ Page Language="C#" Inherits="WebAuditConfig.TrusteeIcon" %>
