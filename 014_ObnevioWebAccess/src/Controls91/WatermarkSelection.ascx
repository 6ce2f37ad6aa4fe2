<%@ Control Language="C#" Inherits="Obnevio.WebAccess.Controls91.WatermarkSelection" %>
<div id="container" runat="server"></div>
