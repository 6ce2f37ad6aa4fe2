<%@ Page Language="C#" Inherits="WebAuditConfig.ErrorPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
  <form id="form1" runat="server">
    <div class="ErrorMessage"><asp:Literal ID="ErrorMsg" runat="server" Visible="false" /></div>
  </form>
</body>
</html>
