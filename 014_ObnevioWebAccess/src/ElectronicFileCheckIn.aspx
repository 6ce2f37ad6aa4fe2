<%@ Page Language="C#" Inherits="Obnevio.WebAccess.ElectronicFileCheckIn" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:ScriptIncluder ID="ScriptIncluderPreReqs" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderElectronicFile" runat="server" />
    <div id="ElectronicFileCheckInController" runat="server"></div>
    <div id="MsgOpWarning" runat="server"></div>
    <wa:LocalizedButton ID="submitButton" runat="server" />
</form>
</body>
</html>
