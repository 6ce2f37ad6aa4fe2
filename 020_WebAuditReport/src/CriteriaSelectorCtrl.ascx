<%@ Control Language="C#" Inherits="WebAuditReport.CriteriaSelectorCtrl" %>
<asp:ListBox ID="_criteriaList" runat="server" />
<asp:Label ID="_criteriaDescription" runat="server" />
