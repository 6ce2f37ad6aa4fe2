<%@ Page Language="C#" Inherits="Obnevio.WebAccess.UploadBitmapPage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:FileUpload ID="TheFileUpload" runat="server" />
    <asp:Button ID="BttnHiddenUpload" runat="server" />
    <img id="Spinner" runat="server" alt="" />
    <div id="MessageDiv" runat="server"></div>
    <asp:TextBox ID="Dummy1" runat="server" />
    <input type="hidden" id="CurrentImageToken" runat="server" />
    <input type="hidden" id="UploadHandlerInput" runat="server" />
</form>
</body>
</html>
