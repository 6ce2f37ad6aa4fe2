<%@ Page Language="C#" Inherits="Obnevio.WebAccess.ElectronicFile" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:CssIncluder ID="CssIncluder" runat="server" />
    <wa:FontCss ID="FontCss" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderPreReqs" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderElectronicFile" runat="server" />
    <div id="ElectronicFileController" runat="server"></div>
    <div id="MsgOpWarning" runat="server"></div>
    <a id="ReturnLink" runat="server"></a>
</form>
</body>
</html>
