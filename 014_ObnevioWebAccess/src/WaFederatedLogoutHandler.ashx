<%@ WebHandler Language="C#" Class="Obnevio.WebAccess.WaFederatedLogoutHandler" %>
