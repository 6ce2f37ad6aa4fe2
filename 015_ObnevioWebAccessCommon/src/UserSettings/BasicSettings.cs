using System;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Provides a layer of interaction for the settings portion of the export configuration file
    /// </summary>
    public class BasicSettings
    {
        private UserSettings m_userSettings;

        public BasicSettings(UserSettings userSettings)
        {
            m_userSettings = userSettings;
        }

        ///<summary>
        /// return the string value of the settings
        ///<para>Configuration Format: </para>
        ///<para>[Username]+[SETTINGS]+Key</para>
        ///</summary>
        ///<param name="key">Is a valid value in the ValidSettings class</param>
        public string GetExportSetting(ValidSettingsKeys key)
        {
            try
            {
                // This overload reads the enum name with the same "[SETTINGS]" prefix that the
                // string overloads add.
                return m_userSettings["[SETTINGS]" + key.ToString()];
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
        ///<param name="key">Is a valid value in the ValidSettings class</param>
        public string GetExportSetting(string key)
        {
            try
            {
                // Parsing ignores case and only validates. A null key throws
                // ArgumentNullException, which is an ArgumentException, so it is logged as not
                // valid and returns "".
                ValidSettingsKeys.Parse(typeof(ValidSettingsKeys), key, true); //will throw an exception if not in enum list
                // The stored key is "[SETTINGS]" plus the key as passed, e.g. "[SETTINGS]abc" and
                // "[SETTINGS]ABC" are different entries.
                return m_userSettings["[SETTINGS]" + key];
            }
            catch (ArgumentException e)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Export Settings Key '{0}' is not valid {1}", key, e.Message);
                return "";
            }
            catch (Exception e)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Get Export Setting for key '{0}' failed {1}", key, e.Message);
                return "";
            }
        }

        ///<summary>
        /// Attempts to write the key value to a compatible storage
        ///</summary>
        public void SetExportSetting(string key, string value)
        {
            try
            {
                // Invalid keys are logged and dropped; nothing is written and nothing is thrown.
                ValidSettingsKeys.Parse(typeof(ValidSettingsKeys), key, true); //will throw an exception if not in enum list
                m_userSettings["[SETTINGS]" + key] = value;
            }
            catch (ArgumentException e)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Set Export Settings Key '{0}' is not valid {1} ", key, e.Message);
            }
            catch (Exception e)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Set Export Setting for key '{0}' failed {1}", key, e.Message);
            }
        }
    }
}
