<%@ Page Language="C#" Inherits="Obnevio.WebAccess.CloudError" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:CssIncluder ID="CssIncluder" runat="server" />
    <div id="ErrMsg" runat="server"></div>
    <div id="OriginalMessage" runat="server"></div>
</form>
</body>
</html>
