<%@ Page Language="C#" Inherits="Obnevio.WebAccess.ElectricalFileCheckOut" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <div id="ElectronicFileCheckOutController" runat="server"></div>
    <div id="MsgOpWarning" runat="server"></div>
</form>
</body>
</html>
