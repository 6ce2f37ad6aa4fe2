<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.YesNoCancel" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <wa:LocalizedButton ID="DeleteButton" runat="server" />
    <wa:LocalizedButton ID="DiscardButton" runat="server" />
    <wa:LocalizedButton ID="YesButton" runat="server" />
    <wa:LocalizedButton ID="OkButton" runat="server" />
    <wa:LocalizedButton ID="NoButton" runat="server" />
    <wa:LocalizedButton ID="CancelButton" runat="server" />
</asp:Content>
