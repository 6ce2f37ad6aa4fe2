<%@ Control Language="C#" Inherits="WebAuditReport.CriteriaListCtrl.CriteriaListCtrl" %>

