<%@ Page Language="C#" Inherits="WebAuditReport.ColumnSelection.ColumnSelectionPage" %>
<%@ Register TagPrefix="uc" TagName="ColumnSelectionCtrl" Src="ColumnSelectionCtrl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<uc:ColumnSelectionCtrl ID="ColumnSelectionControl" runat="server" />
</form>
</body>
</html>
