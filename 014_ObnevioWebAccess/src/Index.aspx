<%@ Page Language="C#" Inherits="Obnevio.WebAccess.Index" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:ScriptIncluder ID="ScriptIncluder" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderIndex" runat="server" />
</form>
</body>
</html>
