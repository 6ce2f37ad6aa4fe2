<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.ScanningMode" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <a id="UpgradeDownloadButton" runat="server"></a>
    <a id="UpgradeScanServiceDownloadButton" runat="server"></a>
    <asp:Literal ID="uxData" runat="server" />
</asp:Content>
