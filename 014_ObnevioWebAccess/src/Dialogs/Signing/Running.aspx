<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Signing.Running" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <wa:Localizer ID="Localizer1" runat="server" />
</asp:Content>
