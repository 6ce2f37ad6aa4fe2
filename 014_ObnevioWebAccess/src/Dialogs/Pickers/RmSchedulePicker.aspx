<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Pickers.RmSchedulePicker" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
</asp:Content>
