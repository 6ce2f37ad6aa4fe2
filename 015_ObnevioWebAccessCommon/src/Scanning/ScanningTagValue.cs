using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// A tag name with its note, read from an entry or written to it.
    /// </summary>
    public class ScanningTagValue
    {
        #region Create Methods

        /// <summary>
        /// Reads the tags and notes on an entry. The COM tag data is 1-based and is released once
        /// it has been copied.
        /// </summary>
        public static List<ScanningTagValue> Create(LFSO91Lib.ILFEntry entry)
        {
            LFSO91Lib.LFTagData entryTagData = null;

            using (ScanningDebug.StartStopWatchContext("lfso_document::TagData"))
            {
                entryTagData = entry.TagData;
            }

            List<ScanningTagValue> tagCollection = new List<ScanningTagValue>(entryTagData.Count);

            using (ScanningDebug.StartStopWatchContext("lfso_document::tags"))
            {
                for (int i = 1; i <= entryTagData.Count; i++)
                {
                    LFSO91Lib.LFTag tag = entryTagData.get_Item(i);
                    tagCollection.Add(new ScanningTagValue(tag.Name, entryTagData.get_Notes(tag)));
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tag);
                }
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(entryTagData);
            return tagCollection;
        }

        /// <summary>
        /// Makes the entry's tags match the supplied list. Tags not listed are removed, listed tags
        /// already there get new notes, and the rest are added. Returns false, with no change, when
        /// the list is empty.
        /// </summary>
        public static bool AssignTags(LFSO91Lib.LFDatabase repository, LFSO91Lib.LFTagData tagData, ScanningTagValue[] scanningTagValues)
        {
            List<LFSO91Lib.LFTag> disposablePool = new List<LFSO91Lib.LFTag>();
            List<LFSO91Lib.LFTag> tagsToRemove = new List<LFSO91Lib.LFTag>();
            List<LFSO91Lib.LFTag> tagsToSet = new List<LFSO91Lib.LFTag>();
            
            if (scanningTagValues == null || scanningTagValues.Length == 0)
            {
                return false;
            }

            // If a name appears twice, the last entry wins.
            Dictionary<string, ScanningTagValue> tagValues = new Dictionary<string, ScanningTagValue>();
            foreach (ScanningTagValue stv in scanningTagValues)
            {
                tagValues[stv.Name] = stv;
            }

            // Existing tags are sorted into two lists first and changed only afterwards, so
            // removing a tag does not shift the indexes still being read.
            for (int i = 1; i <= tagData.Count; i++)
            {
                LFSO91Lib.LFTag tag = tagData.get_Item(i);
                disposablePool.Add(tag);
                if (tagValues.ContainsKey(tag.Name))
                {
                    tagsToSet.Add(tag);
                }
                else
                {
                    tagsToRemove.Add(tag);
                }
            }
            foreach (LFSO91Lib.LFTag tag in tagsToRemove)
            {
                tagData.RemoveTag(tag);
            }
            foreach (LFSO91Lib.LFTag tag in tagsToSet)
            {
                // Each name handled here is removed from tagValues, so only names not yet on the
                // entry are left for the add loop.
                tagData.set_Notes(tag, tagValues[tag.Name].comment);
                tagValues.Remove(tag.Name);
            }
            foreach (KeyValuePair<string, ScanningTagValue> kv in tagValues)
            {
                // Looks up each new tag by name in the repository. Its COM object joins the pool
                // so it is released with the others.
                LFSO91Lib.LFTag tag = repository.GetTagByName(kv.Key);
                disposablePool.Add(tag);
                tagData.AddTag(tag, kv.Value.Comment);
            }
            // Every tag fetched here is released once, after all changes are done, since the
            // remove and set calls still use them.
            foreach (LFSO91Lib.LFTag tag in disposablePool)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(tag);
            }

            return true;
        }

        #endregion Create Methods

        #region Private Instance Members

        private string name;
        private string comment;

        #endregion Private Instance Members

        #region Constructors

        public ScanningTagValue()
        { }

        public ScanningTagValue(string name, string comment)
        {
            this.name = name;
            this.comment = comment;
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
        #endregion Properties

        #region System.Object Overridden Methods

        public override string ToString()
        {
            return name;
        }

        #endregion System.Object Overridden Methods
    }
}
