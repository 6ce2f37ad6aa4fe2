<%@ Page Language="C#" Inherits="WebAuditReport.PrintableChart" %>
<%@ Register TagPrefix="uc" TagName="ChartControl" Src="ChartControl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="ReportHeadingLabel" runat="server" />
<asp:Label ID="IncludedDataLabel" runat="server" />
<asp:Literal ID="EventList" runat="server" />
<asp:Literal ID="CriteriaTable" runat="server" />
<uc:ChartControl ID="Chart" runat="server" />
</form>
</body>
</html>
