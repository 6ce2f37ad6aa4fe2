<%@ Page Language="C#" Inherits="Obnevio.WebAccess.LicenseError" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:CssIncluder ID="CssIncluder" runat="server" />
    <asp:Literal ID="LicErrMessage" runat="server" />
    <asp:Literal ID="LicErrMessage2" runat="server" />
</form>
</body>
</html>
