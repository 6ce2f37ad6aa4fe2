<%@ Page Language="C#" Inherits="Obnevio.WebAccess.StickyNoteImage" %>
