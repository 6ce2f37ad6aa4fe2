<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.OfficePlugin.Publish" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <a id="DownloadButton" runat="server"></a>
</asp:Content>
