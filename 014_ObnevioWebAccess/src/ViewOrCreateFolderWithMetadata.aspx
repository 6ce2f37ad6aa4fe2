<%@ Page Language="C#" Inherits="Obnevio.WebAccess.ViewOrCreateFolderWithMetadata" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="smMain" runat="server" />
</form>
</body>
</html>
