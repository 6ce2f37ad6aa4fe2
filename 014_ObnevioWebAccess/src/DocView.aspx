<%@ Page Language="C#" Inherits="Obnevio.WebAccess.DocView" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:CssIncluder ID="CssIncluder" runat="server" />
    <wa:CssIncluder ID="CssIncluder2" runat="server" />
    <wa:LocalizedCssIncluder ID="CssIncluder3" runat="server" />
    <wa:FontCss ID="FontCss" runat="server" />
    <wa:CursorCss ID="CursorCss" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluder" runat="server" />
    <wa:Script ID="JQueryCalendarJS" runat="server" />
    <wa:Script ID="JQueryCalendarPickerJS" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderDocView" runat="server" />
    <wa:ScriptIncluder ID="ScriptIncluderDialog" runat="server" />
</form>
</body>
</html>
