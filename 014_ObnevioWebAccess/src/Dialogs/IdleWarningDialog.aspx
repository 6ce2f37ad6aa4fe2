<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.IdleWarningDialog" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <wa:LocalizedButton ID="OkButton" runat="server" />
</asp:Content>
