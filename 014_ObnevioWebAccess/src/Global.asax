<%@ Application Language="C#" Inherits="Obnevio.WebAccess.Global" %>
