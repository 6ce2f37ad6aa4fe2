<%@ Page Language="C#" Inherits="WebAuditReport.CriteriaModify" %>
<%@ Register TagPrefix="uc" TagName="ColumnSelectorCtrl" Src="ColumnSelectorCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="CriteriaSelectorCtrl" Src="CriteriaSelectorCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="CriteriaOperandInputCtrl" Src="CriteriaOperandInputCtrl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:ColumnSelectorCtrl ID="columnSelectorCtrl1" runat="server" />
<uc:CriteriaSelectorCtrl ID="criteriaSelectorCtrl1" runat="server" />
<uc:CriteriaOperandInputCtrl ID="criteriaOperandInputCtrl1" runat="server" />
</form>
</body>
</html>
