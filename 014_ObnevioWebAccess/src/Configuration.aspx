<%@ Page Language="C#" Inherits="Obnevio.WebAccess.Configuration" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<script>var configuration = <%= ConfigurationJson %>; var currentUser = "<%= CurrentUser %>";</script>
<form id="form1" runat="server">
</form>
</body>
</html>
