<%@ Page Language="C#" Inherits="Obnevio.WebAccess.Management" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:CssIncluder ID="CssIncluder" runat="server" />
    <wa:FontCss ID="FontCss" runat="server" />
    <wa:CursorCss ID="CursorCss" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluder" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderManagement" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderDialogs" runat="server" />
    <wa:Script ID="JQueryCalendarJS" runat="server" />
    <wa:Script ID="JQueryCalendarPickerJS" runat="server" />
</form>
</body>
</html>
