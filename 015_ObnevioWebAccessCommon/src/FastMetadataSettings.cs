using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Fast metadata: above this many fields the metadata pane loads field values on demand.
    /// </summary>
    public class FastMetadataSettings : ConfigNode, IFastMetadataSettings
    {
        public const int DEFAULT_THRESHOLD = 50;

        public FastMetadataSettings(XPathNavigator node)
            : base(node)
        {
        }

        public int FastMetadataThreshold
        {
            get
            {
                int value;
                if (!int.TryParse(GetAttribute("FastMetadataThreshold"), out value) || value <= 0)
                {
                    value = DEFAULT_THRESHOLD;
                }
                return value;
            }
            set
            {
                SetAttribute("FastMetadataThreshold", value.ToString());
            }
        }

        public bool Enabled
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("Enabled")); }
            set { SetAttribute("Enabled", value ? "Yes" : "No"); }
        }
    }
}
