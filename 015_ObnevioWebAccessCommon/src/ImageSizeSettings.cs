using System.Globalization;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The size (in bits at the viewed zoom) above which a page image is cached as TIFF G4
    /// rather than PNG.
    /// </summary>
    public class ImageSizeSettings : ConfigNode, IImageSizeSettings
    {
        public const double DEFAULT_SIZE_THRESHOLD = 8000000;

        public ImageSizeSettings(XPathNavigator node)
            : base(node)
        {
        }

        public double SizeThreshold
        {
            get
            {
                double value;
                if (!double.TryParse(GetAttribute("SizeThreshold"), NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value <= 0)
                {
                    value = DEFAULT_SIZE_THRESHOLD;
                }
                return value;
            }
            set
            {
                SetAttribute("SizeThreshold", value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
