<%@ WebHandler Language="C#" Class="Obnevio.WebAccess.Maps.proxy" %>
