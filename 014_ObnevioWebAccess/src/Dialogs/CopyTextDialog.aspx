<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.CopyTextDialog" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <a id="UpgradeDownloadButton" runat="server"></a>
    <wa:LocalizedButton ID="OkButton" runat="server" />
</asp:Content>
