/*
 * Typed scanning options read from and written to attributes of a configuration node through the
 * ConfigNode GetAttribute and SetAttribute helpers. A shared DefaultSettings instance, built with
 * no node, always returns hard-coded defaults and ignores every setter. For node-backed instances,
 * a missing or empty attribute yields the default. Boolean attributes count "1" or any casing of
 * "true" as true and everything else as false, and setters write "1" or "0". ScanningPerformance
 * reads these values once to decide whether tracking runs and where the flat file goes.
 */
using System;
using System.Linq;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Scanning Settings for the configuration file.
    /// </summary>
    public class ScanningSettings : ConfigNode
    {
        #region protected/private members

        /// <summary>
        /// Single shared default instance, built by the static constructor.
        /// </summary>
        public static ScanningSettings DefaultSettings;
        /// <summary>
        /// The default* fields are returned whenever the instance is the default one or an
        /// attribute is missing or empty.
        /// </summary>
        private bool defaultUseRsaLogin = true;
        private bool defaultPerformanceEnabled = false;
        private bool defaultUseFlatFileTrace = true;
        private string defaultFlatFile = @"C:\\testtrace.txt";
        private int defaultFlatFileFlushTimer = 200;

        /// <summary>
        /// Indicates if the settings are default.
        /// </summary>
        private bool isDefault = false;
        #endregion
        #region Initialzation
        
        static ScanningSettings()
        {
            DefaultSettings = new ScanningSettings();
        }
        
        /// <summary>
        /// Creates Default Settings.
        /// </summary>
        private ScanningSettings() : base(null)
        {
            // Marks the node-less instance, so each getter returns before calling GetAttribute and
            // each setter returns before writing.
            isDefault = true;
        }

        /// <summary>
        /// Initializes with an XPathNavigator from the config file.
        /// </summary>
        /// <param name="node"></param>
        public ScanningSettings(XPathNavigator node): base(node)
        {
        }
        #endregion

        #region public members

        /// <summary>
        /// For example, "TRUE" gives true, "yes" gives false, and a missing attribute gives true.
        /// </summary>
        public bool RsaLogin
        {
            get
            {
                if (isDefault)
                {
                    return defaultUseRsaLogin;
                }
                string useRsaLogin = GetAttribute("UseRsaLogin");
                if (String.IsNullOrEmpty(useRsaLogin))
                {
                    return defaultUseRsaLogin;
                }
                else
                {
                    if (useRsaLogin == "1" || String.Compare(useRsaLogin, "true", true) == 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            set
            {
                //Don't allow edit to default settings.
                if (isDefault)
                {
                    // Silently ignored rather than thrown, so writes to DefaultSettings have no
                    // effect.
                    return;
                }
                // Stored as "1" or "0", which the getter reads back as true or false.
                SetAttribute("UseRsaLogin", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Defaults to false, so performance tracking stays off unless the attribute is "1" or
        /// "true".
        /// </summary>
        public bool PerformanceEnabled
        {
            get
            {
                if (isDefault)
                {
                    return defaultPerformanceEnabled;
                }
                string performanceEnabled = GetAttribute("PerformanceEnabled");
                if (String.IsNullOrEmpty(performanceEnabled))
                {
                    return defaultPerformanceEnabled;
                }
                else
                {
                    if (performanceEnabled == "1" || String.Compare(performanceEnabled, "true", true) == 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            set
            {
                //Don't allow edit to default settings.
                if (isDefault)
                {
                    return;
                }
                SetAttribute("PerformanceEnabled", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Defaults to true, so enabling performance alone also turns on the flat-file tracker.
        /// </summary>
        public bool UseFlatFilePerformanceTrace
        {
            get
            {
                if (isDefault)
                {
                    return defaultUseFlatFileTrace;
                }
                string useFlatFileTrace = GetAttribute("UseFlatFilePerformanceTrace");
                if (String.IsNullOrEmpty(useFlatFileTrace))
                {
                    return defaultUseFlatFileTrace;
                }
                else
                {
                    if (useFlatFileTrace == "1" || String.Compare(useFlatFileTrace, "true", true) == 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            set
            {
                //Don't allow edit to default settings.
                if (isDefault)
                {
                    return;
                }
                SetAttribute("UseFlatFilePerformanceTrace", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Any non-empty attribute value is returned as is, with no path checks.
        /// </summary>
        public string PerformanceFlatFilePath
        {
            get
            {
                if (isDefault)
                {
                    return defaultFlatFile;
                }
                string flatFilePath = GetAttribute("PerformanceFlatFilePath");
                if (String.IsNullOrEmpty(flatFilePath))
                {
                    return defaultFlatFile;
                }
                else
                {
                    return flatFilePath;
                }
            }
            set
            {
                //Don't allow edit to default settings.
                if (isDefault)
                {
                    return;
                }
                SetAttribute("PerformanceFlatFilePath", value);
            }
        }

        /// <summary>
        /// Stored under the attribute name "FlatFileTimer", not the property name.
        /// </summary>
        public int FlatFileFlushTimer
        {
            get
            {
                if (isDefault)
                {
                    return defaultFlatFileFlushTimer;
                }
                string flush = GetAttribute("FlatFileTimer");
                if(String.IsNullOrEmpty(flush)){
                    return defaultFlatFileFlushTimer;
                }
                // The initial value is overwritten by TryParse either way; the failure branch
                // returns the default explicitly.
                int settingFlush = defaultFlatFileFlushTimer;
                // "500" gives 500, while "abc" or "5.5" fall back to 200; any Int32 that parses is
                // returned, including zero or negative.
                if (Int32.TryParse(flush, out settingFlush))
                {
                    return settingFlush;
                }
                return defaultFlatFileFlushTimer;
            }
            set
            {
                //Don't allow edit to default settings.
                if (isDefault)
                {
                    return;
                }
                // Written with int.ToString, which the getter parses back.
                SetAttribute("FlatFileTimer", value.ToString());
            }
        }
        #endregion
    }
}
