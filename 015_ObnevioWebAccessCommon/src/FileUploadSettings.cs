/*
 * Supplies upload settings from a configuration element, or a shared DefaultSettings instance
 * without one. The default instance has no node and isDefault set, so every getter returns the
 * built-in values (temp directory, 30, 30 and 2 minutes) and every setter returns without writing.
 * A configured instance reads attributes and falls back to the same values when one is empty or
 * fails to parse.
 */
using System;
using System.Xml.XPath;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public class FileUploadSettings : ConfigNode
    {
        /// <summary>
        /// Built once by the static constructor and shared; its node is null, which the isDefault
        /// checks keep from ever being used.
        /// </summary>
        public static FileUploadSettings DefaultSettings;
        static FileUploadSettings()
        {
            DefaultSettings = new FileUploadSettings();
        }

        /// <summary>
        /// Private constructor. Create default file upload settings
        /// </summary>
        private FileUploadSettings()
            : base(null)
        {
            // Field initializers, including isDefault = false, run before this body, so this
            // assignment is what marks the instance as default.
            this.isDefault = true;
        }

        public FileUploadSettings(XPathNavigator node)
            : base(node)
        {
        }

        /// <summary>
        /// Evaluated per instance at construction, so each object, DefaultSettings included,
        /// captures the temp path once.
        /// </summary>
        private string defaultSaveDirectory = Configuration.GetTempDirectoryPath();
        private TimeSpan defaultCleanupTimerInterval = TimeSpan.FromMinutes(30);
        private TimeSpan defaultUploadTimeoutInterval = TimeSpan.FromMinutes(30);
        private TimeSpan defaultRefreshPeriodInterval = TimeSpan.FromMinutes(2);

        public string SaveDirectory
        {
            get
            {
                if (this.isDefault)
                {
                    return defaultSaveDirectory;
                }

                string attribute = this.GetAttribute("SaveDirectory");
                if (string.IsNullOrEmpty(attribute))
                {
                    return defaultSaveDirectory;
                }
                else
                {
                    return attribute;
                }
            }
            set
            {
                if (this.isDefault)
                {
                    // Writes to the default instance are dropped silently.
                    return;
                }

                this.SetAttribute("SaveDirectory", value);
            }
        }

        private bool isDefault = false;
        /// <summary>
        /// Returns a boolean value indicating whether the File Upload option
        /// is set up properly in the WebAccess.config file.
        /// </summary>
        public bool IsDefault()
        {
            // True only for the instance built by the private constructor.
            return isDefault;
        }

        /// <summary>
        /// Specifies the time between Cleanup Timer checks.
        /// </summary>
        public TimeSpan CleanupTimerPeriod
        {
            get
            {
                if (this.isDefault)
                {
                    return defaultCleanupTimerInterval;
                }
                string interval = this.GetAttribute("CleanupTimerPeriod");

                double minutes = 0;
                // The attribute holds minutes as a number parsed with the current culture, so
                // "2.5" gives 2 minutes 30 seconds; empty or unparsable text gives the default,
                // and a number beyond TimeSpan's range makes FromMinutes throw OverflowException.
                if (string.IsNullOrEmpty(interval) || !double.TryParse(interval, out minutes))
                {
                    return defaultCleanupTimerInterval;
                }
                else
                {
                    return TimeSpan.FromMinutes(minutes);
                }
            }
            set
            {
                if (this.isDefault)
                {
                    return;
                }

                // Stores total minutes, e.g. 90 seconds becomes "1.5", formatted in the current
                // culture so the getter parses it back the same way.
                this.SetAttribute("CleanupTimerPeriod", value.TotalMinutes.ToString());
            }
        }

        /// <summary>
        /// The amount of time an upload can go idle before
        /// the corresponding temp file gets deleted.
        /// </summary>
        public TimeSpan UploadTimeout
        {
            get
            {
                if (this.isDefault)
                {
                    return defaultUploadTimeoutInterval;
                }
                string interval = this.GetAttribute("UploadTimeout");

                double minutes = 0;
                // Same parsing as CleanupTimerPeriod, with a 30-minute default.
                if (string.IsNullOrEmpty(interval) || !double.TryParse(interval, out minutes))
                {
                    return defaultUploadTimeoutInterval;
                }
                else
                {
                    return TimeSpan.FromMinutes(minutes);
                }
            }
            set
            {
                if (this.isDefault)
                {
                    return;
                }

                this.SetAttribute("UploadTimeout", value.TotalMinutes.ToString());
            }
        }

        /// <summary>
        /// The recomended time between status updates.
        /// </summary>
        public TimeSpan RefreshPeriod
        {
            get
            {
                if (this.isDefault)
                {
                    return defaultRefreshPeriodInterval;
                }
                string interval = this.GetAttribute("RefreshPeriod");

                double minutes = 0;
                // Same parsing; missing or bad text gives 2 minutes.
                if (string.IsNullOrEmpty(interval) || !double.TryParse(interval, out minutes))
                {
                    return defaultRefreshPeriodInterval;
                }
                else
                {
                    return TimeSpan.FromMinutes(minutes);
                }
            }
            set
            {
                if (this.isDefault)
                {
                    return;
                }

                this.SetAttribute("RefreshPeriod", value.TotalMinutes.ToString());
            }
        }
    }
}
