/*
 * Exposes the Force8BitTiles flag of the document viewer's configuration element as a bool.
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class DocViewerSettings : ConfigNode
    {
        public DocViewerSettings(XPathNavigator node)
            : base(node)
        {
        }

        public bool Force8BitTiles
        {
            get
            {
                // When the attribute is absent, reading the flag also writes "False" to the
                // element, so a read can change the configuration.
                if (string.IsNullOrEmpty(GetAttribute("Force8BitTiles")))
                {
                    // Since it hasn't been set yet, 
                    // we will set it to false now
                    this.SetAttribute("Force8BitTiles", "False");
                    return false;
                }
                else
                {
                    bool retVal = false;
                    // bool.TryParse accepts only "True" or "False", in any case. Any other text,
                    // such as "Yes", leaves retVal false.
                    Boolean.TryParse( GetAttribute("Force8BitTiles"), out retVal );
                    return retVal;
                }
            }
            set
            {
                try
                {
                    this.SetAttribute("Force8BitTiles", value.ToString());
                }
                catch (Exception)
                {
                    this.SetAttribute("Force8BitTiles", "False");
                }
            }
        }
    }
}
