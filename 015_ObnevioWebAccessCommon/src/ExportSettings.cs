using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Export limits, kept as a string to match how they are edited.
    /// </summary>
    public class ExportSettings : ConfigNode, IExportSettings
    {
        public const int DEFAULT_PAGE_LIMIT = 75;

        public ExportSettings(XPathNavigator node)
            : base(node)
        {
        }

        public string PageLimit
        {
            get
            {
                try
                {
                    string strPageLimit = GetAttribute("PageLimit");
                    int limit = Int32.Parse(strPageLimit);
                    // The stored text is returned unchanged when valid, so " 10 " keeps its
                    // spaces. Zero, negative or unparsable values read as 75.
                    return limit <= 0 ? DEFAULT_PAGE_LIMIT.ToString() : strPageLimit;
                }
                catch (Exception)
                {
                    return DEFAULT_PAGE_LIMIT.ToString();
                }
            }
            set
            {
                try
                {
                    // Unparsable or non-positive input is stored as 75, never as given.
                    int limit = Int32.Parse(value);
                    if (limit <= 0)
                    {
                        this.SetAttribute("PageLimit", DEFAULT_PAGE_LIMIT.ToString());
                    }
                    else
                    {
                        this.SetAttribute("PageLimit", limit.ToString());
                    }
                }
                catch (Exception)
                {
                    this.SetAttribute("PageLimit", DEFAULT_PAGE_LIMIT.ToString());
                }
            }
        }

        /// <summary>
        /// Largest estimated size, in bytes, of a batch PDF export (attribute BatchExportLimit);
        /// missing, unreadable or non-positive values read as 1 GB.
        /// </summary>
        public long BatchExportLimit
        {
            get { return ReadLimit("BatchExportLimit", 1073741824L); }
            set { SetAttribute("BatchExportLimit", value.ToString()); }
        }

        /// <summary>
        /// Largest size, in bytes, of the PDF the helper process makes of a batch; it stops
        /// adding documents past it (attribute WebAccessHelperBatchExportLimit, default 1 GB).
        /// </summary>
        public long WebAccessHelperBatchExportLimit
        {
            get { return ReadLimit("WebAccessHelperBatchExportLimit", 1073741824L); }
            set { SetAttribute("WebAccessHelperBatchExportLimit", value.ToString()); }
        }

        private long ReadLimit(string name, long defaultValue)
        {
            long limit;
            return long.TryParse(GetAttribute(name), out limit) && limit > 0 ? limit : defaultValue;
        }
    }
}
