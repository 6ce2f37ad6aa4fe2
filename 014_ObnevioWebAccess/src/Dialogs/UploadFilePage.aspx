<%@ Page Language="C#" Inherits="Obnevio.WebAccess.Dialogs.UploadFilePage" %>
<%@ Register TagPrefix="uc" TagName="ProgressBar" Src="~/ProgressBar.ascx" %>
<%@ Register TagPrefix="upload" Namespace="Brettle.Web.NeatUpload" Assembly="Brettle.Web.NeatUpload" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Panel ID="uploadControl" runat="server" />
    <upload:InputFile ID="MyUploadCtrl" runat="server" />
    <asp:Button ID="submitLinkButton" runat="server" />
    <div id="inlineProgressBarDiv" runat="server"></div>
    <uc:ProgressBar ID="ProgressBar1" runat="server" />
    <asp:HiddenField ID="StatusField" runat="server" />
    <asp:HiddenField ID="UploadTokenField" runat="server" />
    <asp:HiddenField ID="FilenameField" runat="server" />
    <asp:HiddenField ID="ExtensionField" runat="server" />
    <asp:HiddenField ID="TypeField" runat="server" />
</form>
</body>
</html>
