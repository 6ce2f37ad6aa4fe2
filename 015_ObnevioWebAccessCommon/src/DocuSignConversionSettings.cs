/*
 * Stores the file extensions accepted for e-signature conversion as one semicolon-separated
 * attribute. A built-in list is used whenever the attribute is blank or whitespace.
 */
using System;
using System.Xml.XPath;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    public class DocuSignConversionSettings : ConfigNode
    {
        private static string DEFAULT_DOCUSIGN_SUPPORTED_EXT = "doc;docx;docm;dotm;dotx;xls;xlsx;xlsm;xltx;xltm;slxb;xlam;ppt;pptx;pptm;potx;ppam;ppsx;ppsm;sldx;sldm;txt;rtf;png;jpg;gif;tif;tiff;bmp;pdf";
       
        public DocuSignConversionSettings(XPathNavigator node)
            : base(node)
        {
        }

        public string[] SupportedExtensions
        {
            get
            {
                string supportedExt = GetAttribute("SupportedExtensions");
                if (string.IsNullOrWhiteSpace(supportedExt))
                {
                    // Split keeps empty pieces, so a stored "pdf;;tif;" yields four items, two of
                    // them empty.
                    return DEFAULT_DOCUSIGN_SUPPORTED_EXT.Split(";".ToCharArray());
                }
                else
                {
                    return supportedExt.Split(";".ToCharArray());
                }
            }
            set
            {
                // An empty array joins to an empty string, and the getter then replaces that with
                // the default list.
                String extMerged = String.Join(";", value);
                this.SetAttribute("SupportedExtensions", extMerged);
            }
        }

    }
}
