using System;
using System.Collections.Generic;
using Obnevio.Integration.Wopi;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Provides access to system-level settings about Office Web Apps.
    /// </summary>
    public interface IOfficeWebAppsSettings
    {
        /// <summary>
        /// Gets and sets Office Web Apps base url.
        /// </summary>
        string BaseUrl { get; set; }

        /// <summary>
        /// Gets and sets whether the OWA integration is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets and sets whether to use OWA integration services
        /// </summary>
        bool UseInternal { get; set; }

        /// <summary>
        /// Gets and sets whether OWA integration requires a business user
        /// </summary>
        bool RequireBusinessUser { get; set; }

        /// <summary>
        /// Refresh from data of the server.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Get action url for extension.
        /// </summary>
        /// <param name="extension">office extension.</param>
        /// <param name="wopiAction">WopiAction object</param>
        /// <returns>Action url associated with extension.</returns>
        string GetActionUrl(string extension, WopiAction wopiAction);

        /// <summary>
        /// Get WopiInfo array from dictionary
        /// </summary>
        /// <returns>Dictionary of all WopiInfos for the server.</returns>
        Dictionary<string, WopiInfo> GetWopiInfos();
    }
}
