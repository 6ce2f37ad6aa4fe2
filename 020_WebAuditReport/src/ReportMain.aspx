<%@ Page Language="C#" Inherits="WebAuditReport.ReportMain" %>
<%@ Register TagPrefix="uc" TagName="ReportCtrl" Src="ReportCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ReportItemsPerPageCtrl" Src="ReportItemsPerPageCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="EventPickerControl" Src="EventPickerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="CriteriaListCtrl" Src="CriteriaListCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="QueryableDataCtrl" Src="QueryableDataCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ChartControl" Src="ChartControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ReportInfoDlg" Src="ReportInfoDlg.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Audit Trail report</title></head>
<body>
  <form id="form1" runat="server">
    <h1><asp:Literal ID="RepositoryName" runat="server" /></h1>
    <uc:QueryableDataCtrl ID="QueryableData" runat="server" />
    <uc:EventPickerControl ID="EventPicker" runat="server" />
    <uc:CriteriaListCtrl ID="CriteriaList" runat="server" />
    <uc:ReportItemsPerPageCtrl ID="ItemsPerPage" runat="server" />
    <uc:ReportCtrl ID="ReportCtrl1" runat="server" />
    <uc:ChartControl ID="Chart" runat="server" />
    <uc:ReportInfoDlg ID="ReportInfo" runat="server" />
    <asp:HiddenField ID="SplitExport" runat="server" Value="false" />
  </form>
</body>
</html>
