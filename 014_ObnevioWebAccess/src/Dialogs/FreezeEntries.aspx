<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.FreezeEntries" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <wa:LocalizedButton ID="saveButton" runat="server" />
</asp:Content>
