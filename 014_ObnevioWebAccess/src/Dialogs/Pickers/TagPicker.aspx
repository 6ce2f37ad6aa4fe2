<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Pickers.TagPicker" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
</asp:Content>
