<%@ Page Language="C#" Inherits="WebAuditReport._Default" %>
<%@ Register TagPrefix="uc" TagName="ReportListCtrl" Src="ReportListCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="HelpDlg" Src="HelpDlg.ascx" %>
<%@ Register TagPrefix="uc" TagName="RenameDialog" Src="RenameDialog.ascx" %>
<%@ Register TagPrefix="uc" TagName="DeleteDialog" Src="DeleteDialog.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Audit Trail</title></head>
<body>
  <form id="form1" runat="server">
    <div id="dataSourcePanel" runat="server">
      <asp:Label ID="AccessibleRepoLbl" runat="server" />
      <asp:DropDownList ID="SourceList" runat="server" />
      <asp:Button ID="NewReportButton" runat="server" Text="New report" OnClick="NewReport_Click" />
    </div>
    <asp:Label ID="NoPermissionTxt" runat="server" Visible="false" />
    <asp:Literal ID="Account" runat="server" />
    <asp:Literal ID="ErrMessage" runat="server" />
    <uc:ReportListCtrl ID="ReportList" runat="server" />
    <asp:HiddenField ID="ReportName" runat="server" />
    <asp:HiddenField ID="ReportShared" runat="server" />
    <asp:HiddenField ID="ReportFile" runat="server" />
    <uc:HelpDlg ID="HelpDlg" runat="server" />
    <uc:RenameDialog ID="RenameDialog" runat="server" />
    <uc:DeleteDialog ID="DeleteDialog" runat="server" />
  </form>
</body>
</html>
