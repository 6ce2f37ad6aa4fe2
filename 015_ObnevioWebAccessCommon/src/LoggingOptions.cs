/*
 * Reads and writes logging settings of one configuration element: log levels, paths and the
 * rollover size as child elements, on/off switches and the repository trace path as attributes.
 * Child elements are fetched through ChildNode, which appends a missing one, so even reading a
 * child-based setting can add an empty element to the document. Stored numeric levels are
 * collapsed into five LogLevel bands.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public partial class LoggingOptions
        : ConfigNode, ILoggingOptions
    {
        public LoggingOptions(XPathNavigator node)
            : base(node)
        {
        }

        /// <summary>
        /// Works on a clone so the shared m_node navigator keeps its position; returns the existing
        /// child, else appends an empty one and moves to it, returning null only if that move still
        /// fails.
        /// </summary>
        private XPathNavigator ChildNode(string name)
        {
            XPathNavigator retNode = m_node.Clone();
            if (retNode.MoveToChild(name, ""))
            {
                return retNode;
            }
            retNode.AppendChild(string.Format("<{0}></{0}>", name));
            if (retNode.MoveToChild(name, ""))
            {
                return retNode;
            }
            return null;
        }

        public Logger.LogLevel LogLevel
        {
            get
            {
                // An empty element has no int value, so a freshly created child reads as 0.
                XPathNavigator child = ChildNode("LogLevel");
                // ValueAsInt throws FormatException on non-numeric text such as "high"; only empty
                // text becomes 0.
                int intValue = string.IsNullOrEmpty(child.Value) ? 0 : child.ValueAsInt;
                return CalculateLogLevel(intValue);
            }
            set
            {
                // Writes the enum's numeric value; reading it back goes through CalculateLogLevel,
                // so the level returned is the band containing that number.
                ChildNode("LogLevel").SetTypedValue((int)value);
            }
        }

        public Logger.LogLevel TraceLogLevel
        {
            get
            {
                XPathNavigator child = ChildNode("TraceLogLevel");
                int intValue = string.IsNullOrEmpty(child.Value) ? 0 : child.ValueAsInt;
                return CalculateLogLevel(intValue);
            }
            set
            {
                ChildNode("TraceLogLevel").SetTypedValue((int)value);
            }
        }

        public Logger.LogLevel EventLogLevel
        {
            get
            {
                XPathNavigator child = ChildNode("EventLogLevel");
                int intValue = string.IsNullOrEmpty(child.Value) ? 0 : child.ValueAsInt;
                return CalculateLogLevel(intValue);
            }
            set
            {
                ChildNode("EventLogLevel").SetTypedValue((int)value);
            }
        }

        /// <summary>
        /// Bands: below 1 None, exactly 1 Critical, 2 to 5 Important, 6 to 10 Informational, above
        /// 10 Debug; a stored 7 reads as Informational, and 0 or -3 as None.
        /// </summary>
        private static Logger.LogLevel CalculateLogLevel(int intValue)
        {
            if (intValue < 1)
            {
                return Logger.LogLevel.None;
            }
            else if (intValue == 1)
            {
                return Logger.LogLevel.Critical;
            }
            else if (intValue <= 5)
            {
                return Logger.LogLevel.Important;
            }
            else if (intValue <= 10)
            {
                return Logger.LogLevel.Informational;
            }
            else
            {
                return Logger.LogLevel.Debug;
            }
        }

        public string LFSOTracePath
        {
            get
            {
                // Decoded with XmlConvert.DecodeName because the setter encodes the text, turning
                // characters not allowed in XML names into escape sequences.
                string val = ChildNode("LFSOTracePath").Value;
                if (!string.IsNullOrEmpty(val))
                    return XmlConvert.DecodeName(val);
                else
                    return string.Empty;
            }
            set
            {
                ChildNode("LFSOTracePath").SetValue(XmlConvert.EncodeName(value));
            }
        }

        public bool LFSOTracingEnabled
        {
            get
            {
                // Needs the exact, case-sensitive text "Yes" and a non-empty trace path; checking
                // the path may append an empty LFSOTracePath child.
                return
                    string.Equals(GetAttribute("LFSOTracingEnabled"), "Yes") &&
                    !string.IsNullOrEmpty(LFSOTracePath);
            }
            set
            {
                SetAttribute("LFSOTracingEnabled", value ? "Yes" : "No");
            }
        }

        // The monitoring switches are attributes, "Yes" turning them on, like LFSOTracingEnabled.
        public bool PerformanceMonitoringEnabled
        {
            get { return string.Equals(GetAttribute("PerformanceMonitoringEnabled"), "Yes"); }
            set { SetAttribute("PerformanceMonitoringEnabled", value ? "Yes" : "No"); }
        }

        public bool HealthMonitoringEnabled
        {
            get { return string.Equals(GetAttribute("HealthMonitoringEnabled"), "Yes"); }
            set { SetAttribute("HealthMonitoringEnabled", value ? "Yes" : "No"); }
        }

        public bool WebStatsMonitoringEnabled
        {
            get { return string.Equals(GetAttribute("WebStatsMonitoringEnabled"), "Yes"); }
            set { SetAttribute("WebStatsMonitoringEnabled", value ? "Yes" : "No"); }
        }

        public bool RepositoryAccessTracingEnabled
        {
            get { return string.Equals(GetAttribute("RepositoryAccessTracingEnabled"), "Yes"); }
            set { SetAttribute("RepositoryAccessTracingEnabled", value ? "Yes" : "No"); }
        }

        public string RepositoryAccessTracePath
        {
            get { return GetAttribute("RepositoryAccessTracePath"); }
            // A null path is stored as an empty attribute.
            set { SetAttribute("RepositoryAccessTracePath", value ?? ""); }
        }

        // The log folder and its roll-over size are child elements, like the LFSO trace path.
        public string EventLogDirectory
        {
            get
            {
                string val = ChildNode("EventLogDirectory").Value;
                // Empty or newly created text falls back to Logger.GetLogsDirectory(); the setter
                // stores the text unencoded, unlike LFSOTracePath.
                return string.IsNullOrEmpty(val) ? Logger.GetLogsDirectory() : val;
            }
            set { ChildNode("EventLogDirectory").SetValue(value); }
        }

        public long LogRolloverBytes
        {
            get
            {
                long val;
                // Missing, unparsable, zero or negative values give 10485760 bytes, which is 10 ×
                // 1024 × 1024.
                return long.TryParse(ChildNode("LogRolloverBytes").Value, out val) && val > 0 ? val : 10485760;
            }
            set { ChildNode("LogRolloverBytes").SetValue(value.ToString()); }
        }
    }
}
