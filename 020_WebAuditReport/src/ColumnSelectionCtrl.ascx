<%@ Control Language="C#" Inherits="WebAuditReport.ColumnSelection.ColumnSelectionCtrl" %>
<div id="HiddenColumns" runat="server"></div>
<div id="VisibleColumns" runat="server"></div>
