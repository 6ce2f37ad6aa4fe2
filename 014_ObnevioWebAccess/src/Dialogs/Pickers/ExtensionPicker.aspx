<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Pickers.ExtensionPicker" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
</asp:Content>
