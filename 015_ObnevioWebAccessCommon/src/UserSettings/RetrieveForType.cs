using System.Linq;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Selects from where to retrieve user settings
    /// </summary>
    public enum RetrieveForType
    {
        /// <summary>
        /// Retrieves user settings from trustee first and fallbacks to everyone automatically.
        /// </summary>
        TRUSTEE_AND_EVERYONE,

        /// <summary>
        /// Retrieves user settings only for "everyone".
        /// </summary>
        EVERYONE_ONLY,

        /// <summary>
        /// Retrieves user settings only for individual trustee.
        /// </summary>
        TRUSTEE_ONLY,

        /// <summary>
        /// Retrieves user settings from trustee first and fallbacks to everyone. If trustee settings doesn't exist, "everyone" settings would be returned. However, the settings would be saved back as "trustee settings" the next time the app run RepositoryAccess ExecuteCommand "SetUserSettings", ignoring the option "Retrieve from" config. SPECIAL NOTE: Although retrieving user settings seems only for the "trustee" and "everyone", this flag also supports additional "administration" trustee. That is, this flag retrieves user settings for the 'Administration' > Common User Settings as well. It enables Computer Administrators to set "default" configurations for the regular users.
        /// </summary>
        TRUSTEE_EVERYONE_FALLBACK
    }
}
