<%@ Page Language="C#" Inherits="WebAuditReport.ReportListPage" %>
<%@ Register TagPrefix="uc" TagName="ReportListCtrl" Src="ReportListCtrl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:ReportListCtrl ID="thisReportListCtrl" runat="server" />
</form>
</body>
</html>
