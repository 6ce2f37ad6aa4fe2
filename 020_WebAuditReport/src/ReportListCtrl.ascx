<%@ Control Language="C#" Inherits="WebAuditReport.ReportListCtrl" %>
<asp:Literal ID="ErrorLiteral" runat="server" />
<table id="reportTable" runat="server" class="ReportList"></table>
