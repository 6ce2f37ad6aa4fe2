<%@ Control Language="C#" Inherits="WebAuditReport.FlagSelectionCtrl" %>

