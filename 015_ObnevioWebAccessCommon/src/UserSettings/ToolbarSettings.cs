using System;
using System.Web;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Specific control for Administraton Tool's export 
    /// </summary>
    public class ToolbarSettings
    {
        private UserSettings m_userSettings;

        public ToolbarSettings(UserSettings userSettings)
        {
            m_userSettings = userSettings;
        }
        public static string customPrefix = "CUSTOM_COMMAND_";

        #region get export settings
        ///<summary>
        /// return the string value of the settings
        ///<para>Configuration Format: </para>
        ///<para>[Username]+[NAMESPACE]+Key   the default setting for the toolbar is as such</para>
        /// <para>a user can define custom toolbar buttons. The buttons have key values like: [Username]CUSTOM_COMMAND_0_0, [Username]CUSTOM_COMMAND_1_1, etc</para>
        ///</summary>
        ///<param name="key">a valid key enum item or a key of the predefined prefix.</param>
        public string GetExportSetting(ToolbarSettingsKeys key)
        {
            try
            {
                // This overload looks the setting up by the bare enum name, with no prefix or
                // validation step.
                return m_userSettings[key.ToString()];
            }
            catch (Exception e)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Get Export Setting for key '{0}' failed {1}", key, e.Message);
                return "";
            }
        }
        ///<summary>
        /// return the string value of the settings
        ///</summary>
        ///<param name="key">a valid key enum item or a key of the predefined prefix.</param>
        public string GetExportSetting(string key)
        {
            try
            {
                // Custom command keys skip enum validation. The prefix check is case-sensitive, so
                // a lower-case prefix has to pass the enum check instead. A null key throws here
                // and ends in the general catch, returning "".
                if (key.StartsWith(customPrefix))
                { return m_userSettings[key]; }

                // The parse result is discarded; it only checks the key, ignoring case. The key is
                // still stored under the caller's spelling. Enum.Parse also accepts numeric
                // strings, so those pass as well.
                ToolbarSettingsKeys.Parse(typeof(ToolbarSettingsKeys), key, true); //will throw an exception if not in enum list.
                return m_userSettings[key];
            }
            catch (ArgumentException e)
            {
                // An unknown key reads as "", the same as an unset value, so callers cannot tell
                // the two apart.
                Logger.LogMessage(Logger.LogLevel.Debug, "Export Settings Key '{0}' is not valid {1}", key, e.Message);
                return "";
            }
            catch (Exception e)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Get Export Setting for key '{0}' failed {1}", key, e.Message);
                return "";
            }
        }
        #endregion get export settings

        #region set export settings
        ///<summary>
        /// Attempts to write the key value to a compatible storage
        ///</summary>
        public void SetExportSetting(string key, string value)
        {
            try
            {
                // Writes follow the same rules as reads: custom-prefixed keys are stored
                // unchecked, and the rest must parse as a ToolbarSettingsKeys name.
                if (key.StartsWith(customPrefix))
                { m_userSettings[key] = value; }

                else
                {
                    ToolbarSettingsKeys.Parse(typeof(ToolbarSettingsKeys), key, true);
                    m_userSettings[key] = value;
                }
            }
            catch (ArgumentException e)
            {
                // Failed writes are only logged at debug level. The caller gets no signal that the
                // value was not stored.
                Logger.LogMessage(Logger.LogLevel.Debug, "Set Export Settings Key '{0}' is not valid {1} ", key, e.Message);
            }
            catch (Exception e)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Set Export Setting for key '{0}' failed {1}", key, e.Message);
            }
        }
        #endregion set export settings
    }
}
