<%@ Control Language="C#" Inherits="WebAuditReport.ReportInfoDlg" %>
<ComponentArt:Dialog ID="DialogReportInfo" runat="server">
  <select id="ReplaceReportList" runat="server"></select>
</ComponentArt:Dialog>

