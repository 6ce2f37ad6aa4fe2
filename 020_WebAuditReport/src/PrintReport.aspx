<%@ Page Language="C#" Inherits="WebAuditReport.PrintableReport" %>
<html><body><form id="form1" runat="server"><asp:Table ID="ResultTable" runat="server" /></form></body></html>
