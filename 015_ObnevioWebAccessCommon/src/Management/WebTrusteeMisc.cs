using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// A watermark web object
    /// </summary>
    [Serializable()]
    public class WebWatermark
    {
        /// <summary>
        /// Watermark x position
        /// </summary>
        public int XPosition;

        /// <summary>
        /// Watermark y position
        /// </summary>
        public int YPosition;

        /// <summary>
        /// Watermark text rotation angle
        /// </summary>
        public int RotationAngle;

        /// <summary>
        /// Watermark text size
        /// </summary>
        public int PercentSize;

        /// <summary>
        /// Header text watermark
        /// </summary>
        public string Header;

        /// <summary>
        /// Header text size in percentage
        /// </summary>
        public int HeaderPercentSize;

        /// <summary>
        /// footer text watermark
        /// </summary>
        public string Footer;

        /// <summary>
        /// Footer text size in percentage
        /// </summary>
        public int FooterPercentSize;

        /// <summary>
        /// Main watermark text
        /// </summary>
        public string Text;

        /// <summary>
        /// Watermark intensity
        /// </summary>
        public int Intensity;
    }

    /// <summary>
    /// One page of the user list: offset and count describe the page, total covers all trustees.
    /// </summary>
    [Serializable()]
    public class WebUserListing
    {
        /// <summary>
        /// The user list
        /// </summary>
        public WebTrustee[] listing;

        /// <summary>
        /// The offset of the list
        /// </summary>
        public int offset;

        /// <summary>
        /// total of items in the list
        /// </summary>
        public int count;

        /// <summary>
        /// The column name that the list is sorted
        /// </summary>
        public String sortColumn;

        /// <summary>
        /// If the list is sorted ascending
        /// </summary>
        public bool sortIsAsc;

        /// <summary>
        /// Total number of trustee
        /// </summary>
        public int total;
    }
}
