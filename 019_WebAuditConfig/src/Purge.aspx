<%@ Page Language="C#" Inherits="WebAuditConfig.Purge" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
  <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <ComponentArt:Grid ID="Grid1" runat="server" />
  </form>
</body>
</html>
