namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Where the web app runs: on the customer's own servers, or as the hosted (cloud) service.
    /// </summary>
    public enum Mode
    {
        OnPremise,
        Cloud,
        /// <summary>The internet viewer application's web tier, whose paths leave out the repository (nothing sets it here).</summary>
        AurigmaInternetApp = 10,
        /// <summary>The hosted service's web tier (notifications travel through the web storage's long poll): the cloud mode.</summary>
        Web = Cloud,
        /// <summary>The on-premise web app.</summary>
        WebAccess = OnPremise,
        /// <summary>The administration console, which offers no import.</summary>
        Admin,
        /// <summary>The browse-only web client, which prints with the Print feature right (nothing sets it here).</summary>
        Browse,
        /// <summary>The hosted service as the newer services name it (its accounts' feature flags apply).</summary>
        Software = Cloud,
    }
}
