/*
 * Holds the document viewer's automatic refresh settings: whether refresh is on, in which mode,
 * and how often it polls. Each getter falls back to a default when the attribute is missing or
 * invalid. Each setter normalizes its input before storing it, and falls back to the default if
 * anything throws.
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class DocViewerRefreshSettings : ConfigNode
    {
        
        /// <summary>
        /// This is in milliseconds, going by the 12 seconds note. It is used both when the stored
        /// interval is unusable and when a non-positive interval is set.
        /// </summary>
        public const int DEFAULT_POLLING_INTERVAL = 12000;    // 12 seconds
        public const string DEFAULT_MODE = "Always";

        public DocViewerRefreshSettings(XPathNavigator node)
            : base(node)
        {
        }

        public int PollingInterval
        {
            get
            {
                try
                {
                    string strValue = GetAttribute("PollingInterval");
                    int value;
                    // Zero, negative, empty and non-numeric values all read as 12000. Values from
                    // 1 to 2999 read back unchanged here, because only the setter applies the 3000
                    // floor.
                    if (string.IsNullOrEmpty(strValue) || !int.TryParse(strValue, out value) || value <= 0)
                    {
                        value = DEFAULT_POLLING_INTERVAL;
                    }

                    return value;
                }
                catch (Exception)
                {
                    return DEFAULT_POLLING_INTERVAL;
                }
            }
            set
            {
                try
                {
                    int convertedToInt = value;

                    // Clamping examples: -5 or 0 stores 12000, 1500 stores the 3000 minimum, and
                    // 5000 is stored as given.
                    if (convertedToInt <= 0)
                    {
                        this.SetAttribute("PollingInterval", DEFAULT_POLLING_INTERVAL.ToString());
                    }
                    else if (convertedToInt < 3000) // at least 3 seconds
                    {
                        this.SetAttribute("PollingInterval", 3000.ToString());
                    }
                    else
                    {
                        this.SetAttribute("PollingInterval", convertedToInt.ToString());
                    }
                }
                catch (Exception)
                {
                    this.SetAttribute("PollingInterval", DEFAULT_POLLING_INTERVAL.ToString());
                }
            }
        }

        public string Mode
        {
            get
            {
                try
                {
                    String mode = GetAttribute("Mode");
                    if (string.IsNullOrEmpty(mode))
                    {
                        mode = DEFAULT_MODE;
                    }

                    return mode;
                }
                catch (Exception)
                {
                    return DEFAULT_MODE;
                }
            }
            set
            {
                try
                {
                    // Matching ignores case, so "always" or "ONSCAN" is stored in its canonical
                    // spelling. Any other text, including null, stores the default "Always".
                    if (string.Equals(value, DocViewerRefreshSettings.DEFAULT_MODE, StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.SetAttribute("Mode", DocViewerRefreshSettings.DEFAULT_MODE);
                    }
                    else if (string.Equals(value, "OnScan", StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.SetAttribute("Mode", "OnScan");
                    }
                    else
                    {
                        this.SetAttribute("Mode", DocViewerRefreshSettings.DEFAULT_MODE);
                    }
                }
                catch (Exception)
                {
                    this.SetAttribute("Mode", DocViewerRefreshSettings.DEFAULT_MODE);
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return StringUtil.IsYesTrueOrOne(GetAttribute("Enabled"));
            }
            set
            {
                // Written as "Yes" or "No", not the "True"/"False" text that bool.ToString gives
                // in the sibling settings classes.
                this.SetAttribute("Enabled", value ? "Yes" : "No");
            }
        }
    }
}
