<%@ WebHandler Language="C#" Class="Obnevio.WebAccess.JavascriptStrings" %>
