<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Management.AddCutoff" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
</asp:Content>
