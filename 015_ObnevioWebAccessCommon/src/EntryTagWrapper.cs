/*
 * Merges the tags of many entries into one summary that says, for each tag ID, whether every
 * processed entry carries it and whether their notes agree. Process is called once per entry and
 * skips entries not changed since the last-read time. It reads tags from a metadata cache file
 * when the entry is a document locked by the current user and that file exists, and from the
 * entry's own tag data otherwise. Both paths update the same dictionary and definition list. The
 * first entry must be summarized with the first-loop flag set so its tags start out as applied to
 * all, and AddResult then publishes the collected infos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using LFSO91Lib;
using System.Xml;
using Obnevio.WebAccess.Common.Metadata;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Summary of one tag across the processed entries. appliedToAllEntries stays true only while
    /// every entry so far has had the tag, and notes holds the shared HTML-encoded notes, or null
    /// once areNotesConflicted is set.
    /// </summary>
    public class EntryTagInfo
    {
        public bool appliedToAllEntries;
        public int tagId;
        public bool areNotesConflicted;
        public string notes;
    }

    public class EntryTagWrapper : MetadataSectionWrapper
    {
        private Dictionary<int, EntryTagInfo> _appliedTags;
        private List<TagDefinition> _appliedTagDefinitions;
        private HttpServerUtility _server;

        public EntryTagWrapper(): this(null)
        {
        }

        public EntryTagWrapper(HttpServerUtility server)
            : this(server, DateTime.MinValue)
        {
        }


        /// <summary>
        /// lastRead is the cut-off used by Process, and the default DateTime.MinValue lets through
        /// any entry changed after that minimum.
        /// </summary>
        public EntryTagWrapper(HttpServerUtility server, DateTime lastRead) : base(lastRead)
        {
            _appliedTags = new Dictionary<int, EntryTagInfo>();
            _appliedTagDefinitions = new List<TagDefinition>();
            _server = server;
        }

        /// <summary>
        /// Objects that are not entries, and entries whose LastChanged is not after m_lastRead, are
        /// ignored entirely, so they neither add tags nor count against appliedToAllEntries.
        /// Entries that are not documents pass null lock data, which isUsingXMLCache only reads for
        /// document-type entries.
        /// </summary>
        public override void Process(object entry)
        {
            ILFEntry curEntry = entry as ILFEntry;
            if (curEntry != null && curEntry.LastChanged > m_lastRead)
            {
                ILFDocument doc = curEntry as ILFDocument;
                ILFPLockData plockData = doc == null ? null : doc.PLockData;

                SummarizeTags(curEntry, m_isFirstLoop, plockData);

                base.Process(entry);
            }
        }

        public override void AddResult(PartialMetadataInfo info)
        {
            // When no entry was counted, nothing is published and the Tags section stays unset.
            if (m_entryCount > 0)
            {
                info.Set(MetadataSectionFlags.Tags, Tags);
            }
        }

        /// <summary>
        /// Returns true only for a document that is locked, owned by the current user and has a
        /// cached metadata file; in that case the cache holds the tag state to summarize.
        /// </summary>
        private static bool isUsingXMLCache(ILFEntry curEntry, ILFPLockData plockData)
        {
            if (curEntry.EntryType == Entry_Type.ENTRY_TYPE_DOCUMENT)
            {
                LFDocument doc = (LFDocument)curEntry;
                // Determine if document is pessimistically locked and has metadata cache file
                if (plockData.IsLocked && plockData.IsOwnedByMe && MetadataSerializer.MetadataCacheExists(doc))
                {
                    return true;
                }
            }
            return false;
        }

        public void SummarizeTagsFromEntry(ILFEntry curEntry, bool isFirstLoop)
        {
            LFTagData tags = curEntry.TagData;
            List<int> thisEntryTags = new List<int>(tags.Count);  //set the capacity for better performance
            // Tag data is indexed from 1 through Count.
            for (int i = 1; i <= tags.Count; i++)
            {
                LFTag curTag = tags[i];

                EntryTagInfo info = null;

                if (!isFirstLoop)
                {
                    info = GetEntryTagInfo(curTag);
                }

                // A tag first seen after the first entry cannot be on all entries, so it starts
                // out not applied to all and conflicted, with null notes. On the first entry a tag
                // starts out applied to all, with that entry's notes.
                if (info == null)
                {
                    info = new EntryTagInfo();
                    info.tagId = curTag.ID;
                    info.appliedToAllEntries = isFirstLoop;
                    info.areNotesConflicted = !isFirstLoop;
                    // Notes are kept HTML encoded, whether read from the entry or from the cache.
                    info.notes = isFirstLoop ? HttpUtility.HtmlEncode(tags.get_Notes(curTag)) : null;
                    _appliedTags.Add(curTag.ID, info);
                    Logger.LogMessage(Logger.LogLevel.Debug, "Tag found. Entry ID {0}, tag ID {1}, conflicted: {2}.", curEntry.ID, curTag.ID, !isFirstLoop);
                    _appliedTagDefinitions.Add(new TagDefinition(curTag));
                }
                else if (!info.areNotesConflicted)
                {
                    // Notes are compared in encoded form. Once they differ, the tag stays
                    // conflicted and later entries skip this check; for example, notes "a", "a",
                    // "b" keep "a" through two entries and become conflicted at the third.
                    String notes = HttpUtility.HtmlEncode(tags.get_Notes(curTag));
                    if (notes != info.notes)
                    {
                        info.notes = null;
                        info.areNotesConflicted = true;
                        Logger.LogMessage(Logger.LogLevel.Debug, "Notes in conflict: Entry ID {0}, tag ID {1}.", curEntry.ID, info.tagId);
                    }
                }

                thisEntryTags.Add(curTag.ID);
            }

            //see if any tags were not on this entry and there were tags added to every entry before
            foreach(KeyValuePair<int, EntryTagInfo> kvp in _appliedTags)
            {
                EntryTagInfo info = kvp.Value;
                // A tag that was on every earlier entry but is missing here loses that status and
                // becomes conflicted. For example, if the first entry has tags 5 and 7 and the
                // second has only 5, tag 7 ends with notes null while tag 5 keeps its notes.
                if (info.appliedToAllEntries && !thisEntryTags.Contains(info.tagId))
                {
                    info.appliedToAllEntries = false;
                    info.areNotesConflicted = true;
                    info.notes = null;
                    Logger.LogMessage(Logger.LogLevel.Debug, "Previously added tag is in conflict. Entry ID: {0}, tag ID: {1}", curEntry.ID, info.tagId);
                }
            }
        }

        /// <summary>
        /// Runs the same merge as SummarizeTagsFromEntry, but the tags come from the cached XML as
        /// a map from tag name to notes, and each name is looked up in the database to get its tag
        /// ID.
        /// </summary>
        public void SummarizeTagsFromXmlCache(ILFEntry curEntry, bool isFirstLoop)
        {
            // Conditions present in SummarizeTags() hold true when this function is called

            // Get the metadata info
            LFDocument doc = (LFDocument)curEntry;
            XmlDocument CachedMetaData = new XmlDocument();
            CachedMetaData.Load(MetadataSerializer.GetCacheFilePath(doc));
            LFDatabase db = doc.Database;
            MetadataObject metadataObject = MetadataSerializer.getMetadataObjectFromXml(CachedMetaData, db);

            List<int> thisEntryTags = new List<int>(metadataObject.tagValues.Count);  //set the capacity for better performance

            foreach (string tagName in metadataObject.tagValues.Keys)
            {
                LFTag curTag = (LFTag)db.GetTagByName(tagName);

                EntryTagInfo info = null;

                if (!isFirstLoop)
                {
                    info = GetEntryTagInfo(curTag);
                }

                if (info == null)
                {
                    info = new EntryTagInfo();
                    info.tagId = curTag.ID;
                    info.appliedToAllEntries = isFirstLoop;
                    info.areNotesConflicted = !isFirstLoop;
                    info.notes = isFirstLoop ? HttpUtility.HtmlEncode(metadataObject.tagValues[tagName]) : null;
                    _appliedTags.Add(curTag.ID, info);
                    Logger.LogMessage(Logger.LogLevel.Debug, "Tag found. Entry ID {0}, tag ID {1}, conflicted: {2}.", curEntry.ID, curTag.ID, !isFirstLoop);
                    _appliedTagDefinitions.Add(new TagDefinition(curTag));
                }
                else if (!info.areNotesConflicted)
                {
                    String notes = HttpUtility.HtmlEncode(metadataObject.tagValues[tagName]);
                    if (notes != info.notes)
                    {
                        info.notes = null;
                        info.areNotesConflicted = true;
                        Logger.LogMessage(Logger.LogLevel.Debug, "Notes in conflict: Entry ID {0}, tag ID {1}.", curEntry.ID, info.tagId);
                    }
                }

                thisEntryTags.Add(curTag.ID);
            }

            //see if any tags were not on this entry and there were tags added to every entry before
            foreach (KeyValuePair<int, EntryTagInfo> kvp in _appliedTags)
            {
                EntryTagInfo info = kvp.Value;
                if (info.appliedToAllEntries && !thisEntryTags.Contains(info.tagId))
                {
                    info.appliedToAllEntries = false;
                    info.areNotesConflicted = true;
                    info.notes = null;
                    Logger.LogMessage(Logger.LogLevel.Debug, "Previously added tag is in conflict. Entry ID: {0}, tag ID: {1}", curEntry.ID, info.tagId);
                }
            }
        }

        /// <summary>
        /// Takes an entry and summarizes the tags on it into the tag summary.
        /// </summary>
        public void SummarizeTags(ILFEntry curEntry, bool isFirstLoop, ILFPLockData plockData)
        {
            // The source is chosen per entry, so one summary can mix entries read from the cache
            // and entries read from tag data.
            if (isUsingXMLCache(curEntry, plockData))
            {
                SummarizeTagsFromXmlCache(curEntry, isFirstLoop);
            }
            else
            {
                SummarizeTagsFromEntry(curEntry, isFirstLoop);
            }
        }

        /// <summary>
        /// Returns null when the tag ID has no summary yet, by catching the dictionary's
        /// KeyNotFoundException.
        /// </summary>
        private EntryTagInfo GetEntryTagInfo(LFTag tag)
        {
            EntryTagInfo existingInfo = null;
            try
            {
                existingInfo = _appliedTags[tag.ID];
                return existingInfo;
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }

        public EntryTagInfo[] Tags
        {
            get
            {
                // Returns a new array each call, but its elements are the same summary objects
                // that later entries keep updating.
                EntryTagInfo[] currentTags = new EntryTagInfo[_appliedTags.Count];
                _appliedTags.Values.CopyTo(currentTags, 0);
                return currentTags;
            }
        }

        public TagDefinition[] AppliedTags
        {
            get
            {
                // Holds one definition per tag ID, in first-seen order, because a definition is
                // added only together with a new dictionary entry.
                return _appliedTagDefinitions.ToArray();
            }
        }

    }
}
