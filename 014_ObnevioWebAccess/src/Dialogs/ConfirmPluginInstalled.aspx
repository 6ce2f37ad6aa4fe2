<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.ConfirmPluginInstalled" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="ErrorMessage" runat="server"></div>
    <div id="Description" runat="server"></div>
    <a id="DownloadLink" runat="server"></a>
    <div id="ConfirmMessage" runat="server"></div>
    <a id="HelpLink" runat="server"></a>
</asp:Content>
