<%@ WebService Language="C#" Class="Obnevio.WebAccess.App_Services.OfficeIntegrationService" %>
