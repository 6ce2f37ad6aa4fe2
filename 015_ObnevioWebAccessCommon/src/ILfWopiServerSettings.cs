using System.Collections.Generic;
using Obnevio.WebAccess.Common.LfWopi;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Provides access to system-level settings about LfWopi server.
    /// </summary>
    public interface ILfWopiServerSettings
    {
        /// <summary>
        /// Gets and sets the LfWopi server base url.
        /// </summary>
        string BaseUrl { get; set; }

        /// <summary>
        /// Gets and sets whether the Lf WOPI integration is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Refresh from data of the server.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Get LfWopiInfos array from dictionary
        /// </summary>
        /// <returns>Dictionary of all LfWopiInfos for the server.</returns>
        Dictionary<string, LfWopiInfo> GetLfWopiInfos();
    }
}
