using System.Xml;

namespace Obnevio.WebAccess.Common
{
    public partial class LoggingOptions
    {
        /// <summary>The folder of the web app's own trace, a child element stored like the LFSO trace path.</summary>
        public string WATracePath
        {
            get
            {
                string val = ChildNode("WATracePath").Value;
                return string.IsNullOrEmpty(val) ? string.Empty : XmlConvert.DecodeName(val);
            }
            set { ChildNode("WATracePath").SetValue(XmlConvert.EncodeName(value ?? "")); }
        }

        /// <summary>On when the attribute WATracingEnabled is "Yes" and a trace folder is set.</summary>
        public bool WATracingEnabled
        {
            get { return string.Equals(GetAttribute("WATracingEnabled"), "Yes") && !string.IsNullOrEmpty(WATracePath); }
            set { SetAttribute("WATracingEnabled", value ? "Yes" : "No"); }
        }
    }
}
