// Stand-in for the distributed processing client SDK: an OCR job: the entries (and pages) to read, with the engine settings.
using System.Collections.Generic;
using Obnevio.DistributedProcessing.Common;
using Obnevio.DistributedProcessing.Common.Collections;

namespace Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface
{
    public class OcrJobArgs : JobArgs
    {
        private readonly List<KeyValuePair<int, PageNumberRange>> m_entries = new List<KeyValuePair<int, PageNumberRange>>();

        public OcrEngineOptions OcrEngineOptions { get; set; }
        public LfsConnectionArgs LfsConnectionArgs { get; set; }

        public void AddEntry(IEnumerable<int> entryIds)
        {
            foreach (int id in entryIds)
                m_entries.Add(new KeyValuePair<int, PageNumberRange>(id, null));
        }

        public void AddEntry(int entryId, PageNumberRange pages)
        {
            m_entries.Add(new KeyValuePair<int, PageNumberRange>(entryId, pages));
        }
    }
}
