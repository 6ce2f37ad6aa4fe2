<%@ Page Language="C#" Inherits="Obnevio.WebAccess.ElectronicFileOfficePlugin" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:ScriptIncluder ID="ScriptIncluderPreReqs" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderElectronicFile" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluder1" runat="server" />
    <div id="ElectronicFileOfficePluginController" runat="server"></div>
</form>
</body>
</html>
