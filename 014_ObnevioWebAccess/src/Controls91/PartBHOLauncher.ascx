<%@ Control Language="C#" Inherits="Obnevio.WebAccess.Controls91.BizProcControl" %>
