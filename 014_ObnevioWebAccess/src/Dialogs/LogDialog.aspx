<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.LogDialog" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="LogData" runat="server"></div>
</asp:Content>
