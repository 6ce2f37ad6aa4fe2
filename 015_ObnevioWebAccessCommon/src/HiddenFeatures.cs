using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Features of the web app that this installation hides: the appSettings key
    /// "HiddenFeatures" lists their names, comma separated (e.g. "OCR,Volumes").
    /// </summary>
    public partial class HiddenFeatures
    {
        private readonly HashSet<string> m_hidden;

        private HiddenFeatures(string setting)
        {
            m_hidden = new HashSet<string>((setting ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()), StringComparer.OrdinalIgnoreCase);
        }

        public static HiddenFeatures GetHiddenFeatures()
        {
            return new HiddenFeatures(ConfigurationManager.AppSettings["HiddenFeatures"]);
        }

        private bool Hides(string feature)
        {
            return m_hidden.Contains(feature);
        }

        public bool HideWebtools { get { return Hides("Webtools"); } }
        public bool HideClassificationLevels { get { return Hides("ClassificationLevels"); } }
        public bool HideVolumes { get { return Hides("Volumes"); } }
        public bool HideOCR { get { return Hides("OCR"); } }
        public bool HideBusinessProcesses { get { return Hides("BusinessProcesses"); } }
        public bool HideSignatures { get { return Hides("Signatures"); } }
        public bool HideFolderFilters { get { return Hides("FolderFilters"); } }
        public bool HideLFDS { get { return Hides("LFDS"); } }
        public bool HideAuditRetention { get { return Hides("AuditRetention"); } }
    }
}
