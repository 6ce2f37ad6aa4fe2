/*
 * Gathers the links that a series of repository entries have in common. Process passes each entry
 * changed since the last-read time to SummarizeLinks. The first entry seeds the link list and
 * registers the link types and the entries at the other end of its links. Each later entry trims
 * the list to the links it also has, and notes that differ are marked as conflicted. AddResult
 * then packs the remaining links, and the entries they point to, into the Links section of a
 * PartialMetadataInfo. The first-loop flag, the entry count and the last-read time all come from
 * the base class.
 */
using System;
using System.Web;
using System.Collections.Generic;
using LFSO91Lib;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Metadata;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common 
{
	public class LinkWrapper : MetadataSectionWrapper
	{
        /// <summary>
        /// Null until the first entry is summarized; after that it holds the intersection of the
        /// links seen so far. Links and GetReferencedItems treat null as meaning no entry was
        /// processed.
        /// </summary>
        private List<EntryLinkInfo> _links = null;
        /// <summary>
        /// Link types by ID, filled only while the first entry is handled. Later entries can only
        /// remove links, so the type of every remaining link is already here.
        /// </summary>
        private Dictionary<int, LFLinkType> _linkTypes = new Dictionary<int, LFLinkType>();
        /// <summary>
        /// Entries at the other end of the first entry's links, keyed by entry ID. They serve
        /// GetReferencedEntryName and ReferencedEntries on the same reasoning as _linkTypes.
        /// </summary>
        private Dictionary<int, ILFEntry> _referencedDocuments = new Dictionary<int, ILFEntry>();
        /// <summary>
        /// Null when the parameterless constructor is used; it is only passed on to OtherEntryInfo
        /// for icon paths.
        /// </summary>
        private HttpServerUtility _server;

		/// <summary>
		/// Chains with no server and DateTime.MinValue as the last-read time, so any entry changed
		/// after that minimum counts as changed.
		/// </summary>
		public LinkWrapper() : this(null)
		{
		}

        public LinkWrapper(HttpServerUtility server) : this(server, DateTime.MinValue)
        {
        }

        public LinkWrapper(HttpServerUtility server, DateTime lastRead)
            : base(lastRead)
        {
            this._server = server;
        }

		public override void Process(object entry)
		{
            ILFEntry curEntry = entry as ILFEntry;
            // Objects that are not entries, and entries not changed after m_lastRead, are ignored
            // completely: they neither narrow the link set nor reach base.Process.
            if (curEntry != null && curEntry.LastChanged > m_lastRead)
            {
                SummarizeLinks(curEntry, m_isFirstLoop);
                base.Process(entry);
            }
        }

        /// <summary>
        /// Update results in the collected attributes.
        /// </summary>
        public override void AddResult(PartialMetadataInfo info)
        {
            // When no entry was counted, nothing is written and info has no Links section.
            if (m_entryCount > 0)
            {
                List<OtherEntryInfo> otherEntries = new List<OtherEntryInfo>();
                
                // ReferencedEntries yields each other-end entry once, so two links to the same
                // entry produce one OtherEntryInfo.
                foreach (ILFEntry referencedDocument in ReferencedEntries)
                {    
                    OtherEntryInfo otherEntry = new OtherEntryInfo(referencedDocument, _server, info.GetSession());
                    otherEntries.Add(otherEntry);
                }
                Dictionary<string, object> metadata = new Dictionary<string,object>();
                metadata.Add("links", Links);
                metadata.Add("referencedEntries", otherEntries);
                // Stored under the Links section name as a dictionary with the keys links and
                // referencedEntries.
                info.Set(MetadataSectionFlags.Links, metadata);
            }
		}

        /// <summary>
        /// For the first entry the list is rebuilt from scratch. For later entries a kept link
        /// survives only if the current entry has a link with the same type, the same other entry
        /// and the same direction. Example: the first entry has links A and B and the second has B
        /// and C, so the result is B.
        /// </summary>
        public void SummarizeLinks(LFSO91Lib.ILFEntry curEntry, bool isFirstLoop)
        {
            LFSO91Lib.ILFCollection linksCollection = curEntry.FindLinks();
            if (isFirstLoop)
            {
                _links = new List<EntryLinkInfo>();
                Logger.LogMessage(Logger.LogLevel.Debug, "Adding links for first entry: {0}", curEntry.ID);
                foreach (LFSO91Lib.LFEntryLink currentEntryLink in linksCollection)
                {
                    EntryLinkInfo linkInfo = GetEntryLinkInfo(curEntry, currentEntryLink, isFirstLoop);
                    _links.Add(linkInfo);
                    Logger.LogMessage(Logger.LogLevel.Debug, "Added link with ID: {0}", linkInfo.linkTypeId);
                }
            }
            else
            {
                // A later-entry call can come before any first-loop call; starting from an empty
                // list keeps the intersection empty.
                if (_links == null)
                {
                    _links = new List<EntryLinkInfo>();
                }

                Logger.LogMessage(Logger.LogLevel.Debug, "Incorporating links for subsequent entry: {0}", curEntry.ID);
                // Every link of the current entry goes through GetEntryLinkInfo, but with
                // isFirstLoop false it registers no types or entries.
                List<EntryLinkInfo> linksFound = new List<EntryLinkInfo>(linksCollection.Count);
                
                foreach (LFSO91Lib.LFEntryLink currentEntryLink in linksCollection)
                {
                    EntryLinkInfo linkInfo = GetEntryLinkInfo(curEntry, currentEntryLink, isFirstLoop);
                    linksFound.Add(linkInfo);
                }

                // A fresh list, so links with no match in linksFound drop out while the order of
                // _links is kept.
                List<EntryLinkInfo> linksNewResults = new List<EntryLinkInfo>(_links.Count);
                foreach (EntryLinkInfo curLink in _links)
                {
                    foreach (EntryLinkInfo existingLink in linksFound)
                    {
                        if (AreEntryLinkInfoEqual(curLink, existingLink))
                        {
                            // Notes are compared as encoded strings. Once a link is conflicted,
                            // the flag stays set and the notes stay null, whatever later entries
                            // hold. Example: notes x and then y give a conflict; a third entry
                            // with x leaves it conflicted.
                            if (!curLink.areNotesConflicted && curLink.notes != existingLink.notes)
                            {
                                curLink.areNotesConflicted = true;
                                curLink.notes = null;
                            }

                            linksNewResults.Add(curLink);
                            Logger.LogMessage(Logger.LogLevel.Debug, "Keeping link with ID: {0}", curLink.linkTypeId);
                            // Stops at the first match, so a link is added at most once even if
                            // linksFound holds duplicates.
                            break;
                        }
                    }
                }
                _links = linksNewResults;
            }
        }

        /// <summary>
        /// Triple: <link id, curId, otherId>
        /// if curId is the source of the link
        /// </summary>
        private EntryLinkInfo GetEntryLinkInfo(LFSO91Lib.ILFEntry curEntry, LFSO91Lib.LFEntryLink entryLink, bool isFirstLoop)
        {
            // The new info gets GetReferencedEntryName as its name lookup, which reads
            // _referencedDocuments.
            EntryLinkInfo linkInfo = new EntryLinkInfo(GetReferencedEntryName);
            LFSO91Lib.LFLinkType linkType = entryLink.LinkType;
            linkInfo.linkTypeId = linkType.ID;
            LFSO91Lib.ILFEntry source = (LFSO91Lib.ILFEntry)entryLink.Source;
            LFSO91Lib.ILFEntry target = (LFSO91Lib.ILFEntry)entryLink.Target;
            // Direction is seen from the current entry. isSource is true when that entry is the
            // link's source, and the other entry is then the target; otherwise the other entry is
            // the source.
            linkInfo.isSource = (source.ID == curEntry.ID);
            LFSO91Lib.ILFEntry otherEntry = linkInfo.isSource ? target : source;
            linkInfo.otherEntryId = otherEntry.ID;
            // Notes are HTML-encoded here, so later comparisons and output use the encoded text.
            linkInfo.notes = HttpUtility.HtmlEncode(entryLink.Notes);
            linkInfo.areNotesConflicted = false;

            // Only the first entry registers types and other entries. The ContainsKey checks skip
            // repeated IDs, because Add throws on a duplicate key.
            if (isFirstLoop)
            {
	            if (!_linkTypes.ContainsKey(linkInfo.linkTypeId))
	            {
	                _linkTypes.Add(linkInfo.linkTypeId, linkType);
	            }

	            if (!_referencedDocuments.ContainsKey(linkInfo.otherEntryId))
	            {
	                _referencedDocuments.Add(linkInfo.otherEntryId, otherEntry);
	            }
            }
            
            return linkInfo;
        }

        /// <summary>
        /// Gets a reference entry name by Id
        /// </summary>
        /// <param name="entryId">Id of entry to get name of</param>
        /// <returns>Name of entry</returns>
        private string GetReferencedEntryName(int entryId)
        {
            ILFEntry refEntry = null;
            this._referencedDocuments.TryGetValue(entryId, out refEntry);
            // An unknown ID yields an empty string instead of failing.
            if (refEntry == null)
            {
                return String.Empty;
            }

            return refEntry.Name;
        }

        private bool AreEntryLinkInfoEqual(EntryLinkInfo p1, EntryLinkInfo p2)
        {
            // Notes are not part of equality; SummarizeLinks reconciles them separately.
            if (p1.linkTypeId == p2.linkTypeId && p1.otherEntryId == p2.otherEntryId && p1.isSource == p2.isSource)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public EntryLinkInfo[] Links
        {
            get
            {
                if (_links != null)
                {
                    // Sorts the stored list in place with EntryLinkInfo's default comparer before
                    // copying, so the list keeps that order afterwards.
                    _links.Sort();
                    return _links.ToArray();
                }

                // Null rather than empty when no entry has been summarized.
                return null;
            }
        }

        /// <summary>
        /// Collects the distinct items referenced by the current links. LookupKey picks an ID from
        /// each link, and GetItem resolves each distinct ID once. Example: links with type IDs 3, 3
        /// and 5 give two items.
        /// </summary>
        private T[] GetReferencedItems<T>(LookupKeyFunction LookupKey, GetItemFunction<T> GetItem)
        {
            if (_links == null)
            {
                // An empty array rather than null when no entry was summarized.
                return new T[0];
            }

            Dictionary<int, T> itemSet = new Dictionary<int, T>(_links.Count);

            foreach (EntryLinkInfo curInfo in _links) 
            {
                int lookupKey = LookupKey(curInfo);
                if (!itemSet.ContainsKey(lookupKey))
                {
                    itemSet.Add(lookupKey, GetItem(lookupKey));
                }
            }

            T[] resultItems = new T[itemSet.Count];
            itemSet.Values.CopyTo(resultItems, 0);
            return resultItems;
        }

        private delegate int LookupKeyFunction(EntryLinkInfo curInfo);

        private delegate T GetItemFunction<T>(int itemId);

        private LFSO91Lib.LFLinkType GetLinkTypeById(int itemId)
        {
            // The indexer throws KeyNotFoundException for an ID that was not registered during the
            // first entry.
            return _linkTypes[itemId];
        }

        public LFSO91Lib.LFLinkType[] AppliedLinkTypes
        {
            get 
            {
                LookupKeyFunction lookupKey = (EntryLinkInfo curInfo) => { return curInfo.linkTypeId; };
                GetItemFunction<LFSO91Lib.LFLinkType> getItem = new GetItemFunction<LFSO91Lib.LFLinkType>(GetLinkTypeById);
                return GetReferencedItems<LFSO91Lib.LFLinkType>(lookupKey, getItem);
            }
        }

        private LFSO91Lib.ILFEntry GetReferencedEntryById(int itemId)
        {
            return _referencedDocuments[itemId];
        }

        public ILFEntry[] ReferencedEntries
        {
            get 
            {
                LookupKeyFunction lookupKey = (EntryLinkInfo curInfo) => { return curInfo.otherEntryId; };
                GetItemFunction<ILFEntry> getItem = new GetItemFunction<ILFEntry>(GetReferencedEntryById);
                return GetReferencedItems<ILFEntry>(lookupKey, getItem);
            }
        }
	}
}
