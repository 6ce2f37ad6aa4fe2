/*
 * Manages the WinHTTP tracing settings under the local machine key Internet
 * Settings\WinHttp\Tracing. SetupDefaultHTTPTracingRegKey creates missing subkeys and seeds
 * missing values with tracing off. CanWriteWinHTTPTracingRegKey runs that setup and then rewrites
 * one value to probe write access. EnableWinHTTPTracing and DisableWinHTTPTracing switch the
 * Enabled value, and the two getters read Enabled and the log directory back. Every method opens
 * the key writable and catches exceptions, reporting failure as false, an empty string or a silent
 * return instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using Microsoft.Win32;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Builds the key one level at a time because OpenSubKey returns null for a missing key:
        /// WinHttp is created first so the Tracing step can find its parent. If Internet Settings
        /// itself is absent, nothing is created and the value block is skipped. Errors such as a
        /// denied write to HKLM are swallowed, so callers must check the outcome separately, for
        /// example with CanWriteWinHTTPTracingRegKey.
        /// </summary>
        public static void SetupDefaultHTTPTracingRegKey()
        {
            try
            {
                using (RegistryKey WinHTTPKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp", true))
                {
                    if (WinHTTPKey == null)
                    {
                        using (RegistryKey IESettingsKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings", true))
                        {
                            if (IESettingsKey != null)
                            {
                                IESettingsKey.CreateSubKey("WinHttp");
                            }
                        }
                    }
                }

                using (RegistryKey tracingKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp\Tracing", true))
                {
                    if (tracingKey == null)
                    {
                        using (RegistryKey keyWinHttp = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp", true))
                        {
                            if (keyWinHttp != null)
                            {
                                keyWinHttp.CreateSubKey("Tracing");
                            }
                        }
                    }
                }

                using (RegistryKey keyTracing = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp\Tracing", true))
                {
                    if (keyTracing != null)
                    {
                        // The value names are read once, and each value below is written only when
                        // its name is absent, so settings already present are left untouched.
                        List<string> keyNames = new List<string>(keyTracing.GetValueNames());
                        if (!keyNames.Contains("Enabled"))
                        {
                            keyTracing.SetValue("Enabled", 0, RegistryValueKind.DWord);
                        }
                        if (!keyNames.Contains("LogFilePrefix"))
                        {
                            keyTracing.SetValue("LogFilePrefix", String.Empty, RegistryValueKind.String);
                        }
                        if (!keyNames.Contains("MaxFileSize"))
                        {
                            // 5242880 is 5 × 1024 × 1024, the same figure EnableWinHTTPTracing
                            // writes.
                            keyTracing.SetValue("MaxFileSize", 5242880, RegistryValueKind.DWord);
                        }
                        if (!keyNames.Contains("ShowApiTrace"))
                        {
                            keyTracing.SetValue("ShowApiTrace", 1, RegistryValueKind.DWord);
                        }
                        if (!keyNames.Contains("ShowBytes"))
                        {
                            keyTracing.SetValue("ShowBytes", 0, RegistryValueKind.DWord);
                        }
                        if (!keyNames.Contains("ToFileOrDebugger"))
                        {
                            keyTracing.SetValue("ToFileOrDebugger", 0, RegistryValueKind.DWord);
                        }
                    }
                }
            }
            catch (Exception)
            {
                //do not handle errors
            }
        }

        /// <summary>
        /// Returns false on any failure: the key could not be created, access was denied when
        /// opening it writable, or ShowBytes is not an int so the cast throws.
        /// </summary>
        public static bool CanWriteWinHTTPTracingRegKey()
        {
            try
            {
                SetupDefaultHTTPTracingRegKey();

                using (RegistryKey keyTracing = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp\Tracing", true))
                {
                    //try to write a value
                    int val = (int)keyTracing.GetValue("ShowBytes");
                    // Writing back the value just read leaves the registry as it was and only
                    // tests whether a write is allowed.
                    keyTracing.SetValue("ShowBytes", val, RegistryValueKind.DWord);
                }

                return true;
            }
            catch (Exception)
            {
                //do not handle errors
                return false;
            }
        }

        /// <summary>
        /// Expects the Tracing key to exist already (see SetupDefaultHTTPTracingRegKey); if it is
        /// missing, OpenSubKey yields null, the first SetValue throws, and the result is false. A
        /// failed directory creation is only logged, and tracing is still enabled.
        /// </summary>
        public static bool EnableWinHTTPTracing(string path)
        {
            try
            {
                using (RegistryKey keyTracing = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp\Tracing", true))
                {
                    try
                    {
                        if (!String.IsNullOrEmpty(path) && !Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                    keyTracing.SetValue("Enabled", 1, RegistryValueKind.DWord);

                    // Adds a backslash only when one is missing, so both "C:\Logs" and "C:\Logs\"
                    // give "C:\Logs\WA_WinHTTP".
                    string filePrefix = String.Format("{0}{1}{2}", path, path.EndsWith(@"\") ? "" : @"\", "WA_WinHTTP");
                    keyTracing.SetValue("LogFilePrefix", filePrefix, RegistryValueKind.String);
                    keyTracing.SetValue("MaxFileSize", 5242880, RegistryValueKind.DWord);
                    keyTracing.SetValue("ToFileOrDebugger", 0, RegistryValueKind.DWord);
                    keyTracing.SetValue("ShowApiTrace", 1, RegistryValueKind.DWord);
                    keyTracing.SetValue("ShowBytes", 1, RegistryValueKind.DWord);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Clears only Enabled and keeps LogFilePrefix and the other values, so GetWinHTTPTracePath
        /// still reports the last directory afterwards.
        /// </summary>
        public static bool DisableWinHTTPTracing()
        {
            try
            {
                using (RegistryKey keyTracing = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp\Tracing", true))
                {
                    keyTracing.SetValue("Enabled", 0, RegistryValueKind.DWord);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool GetWinHTTPEnabled()
        {
            try
            {
                using (RegistryKey keyTracing = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp\Tracing", true))
                {
                    // A missing Enabled value falls back to 0 and counts as disabled, as does any
                    // value other than 1. A non-int value makes the cast throw, which also returns
                    // false.
                    return (int)keyTracing.GetValue("Enabled", 0) == 1;
                }
            }
            catch
            {
                return false;
            }
        }

        public static string GetWinHTTPTracePath()
        {
            try
            {
                using (RegistryKey keyTracing = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\WinHttp\Tracing", true))
                {
                    // For a prefix of "C:\Logs\WA_WinHTTP" this returns "C:\Logs". A missing
                    // LogFilePrefix passes null to GetDirectoryName, which returns null rather
                    // than an empty string.
                    return Path.GetDirectoryName((string)keyTracing.GetValue("LogFilePrefix"));
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
