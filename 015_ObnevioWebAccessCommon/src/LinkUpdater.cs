/*
 * Applies a batch of link edits to one entry and holds link details for display. UpdateLinks reads
 * the entry's current links once. It matches each change to a link by link type, direction and
 * other entry, then deletes the match, creates a missing link or rewrites notes that differ. The
 * snapshot is taken before the loop, so links created during it are not seen by later changes in
 * the same batch. EntryLinkInfo orders links by the name of the other entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// isSource true means the entry being updated is the link's source and otherEntryId is its
    /// target. remove asks for deletion instead of a create or a notes update.
    /// </summary>
    public class LinkChangeInfo
    {
        public int linkTypeId;
        public int otherEntryId;
        public bool isSource;
        public bool remove;
        public string notes;
    }

    public class LinkUpdater
    {
        private List<LinkChangeInfo> _linkChanges;

        public LinkUpdater(LinkChangeInfo[] linkChanges)
        {
            _linkChanges = new List<LinkChangeInfo>(linkChanges);
        }

        public void UpdateLinks(ILFEntry curEntry)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "Updating links for entry ID: {0}", curEntry.ID);

            //gather current links
            List<ExistingLinkInfo> existingLinks = GetExistingLinks(curEntry);

            //perform updates based on link changes
            foreach (LinkChangeInfo change in _linkChanges)
            {
                //This will return null in cases in which the link being removed no longer exists
                ExistingLinkInfo existing = FindExistingLink(existingLinks, change);
                
                //update notes/delete
                if (change.remove)
                {
                    //delete the link
                    if (existing != null)
                    {
                        // A removal with no matching link does nothing.
                        existing.entryLink.Delete();
                        Logger.LogMessage(Logger.LogLevel.Debug, "Deleted link with ID: {0}", existing.linkTypeId);
                    }
                }



                //or create a new link
                else if (existing == null)
                {
                    // There is no match and this is not a removal, so a new link is built. The
                    // other entry is resolved through a shortcut first, so the link points at the
                    // referenced entry.
                    LFEntryLink newLink = new LFEntryLink();
                    LFDatabase db = curEntry.Database;
                    LFLinkType gotType = db.GetLinkTypeByID(change.linkTypeId);
                    ILFEntry otherEntry = GetRealEntry(db, change.otherEntryId);  //this could be a reference or the real thing

                    //determine order based on isSource
                    ILFEntry source = change.isSource ? curEntry : otherEntry;
                    ILFEntry target = change.isSource ? otherEntry : curEntry;

                    //we need to call newLink.Create(...) first and then set notes.  Otherwise, when we call newLink.Create(...), notes will be wiped out.
                    newLink.Create(source, target, gotType);
                    // Notes need a second Update after Create, and null or empty notes skip it.
                    if (!String.IsNullOrEmpty(change.notes))
                    {
                        newLink.Notes = change.notes;
                        newLink.Update();
                    }

                    Logger.LogMessage(Logger.LogLevel.Debug, "Created new link to entry: {0}", otherEntry.ID);
                }
                else if (existing.notes != change.notes)
                {
                    // This is ordinary string inequality, so null and empty notes count as
                    // different and trigger an update.
                    existing.entryLink.Notes = change.notes;
                    existing.entryLink.Update();

                    Logger.LogMessage(Logger.LogLevel.Debug, "Entry notes updated for link with entry: {0}", change.otherEntryId);
                }
            }
        }

        /// <summary>
        /// If the Entry is a Shortcut, this function will return the underlying entry that it points to.
        /// Otherwise it will return the given entry.
        /// </summary>
        private static ILFEntry GetRealEntry(LFDatabase db, int entryId)
        {
            ILFEntry maybeReference = db.GetEntryByID(entryId);
            // Only the given entry is checked; the entry it references is returned without looking
            // at its own type.
            if (maybeReference.EntryType == Entry_Type.ENTRY_TYPE_SHORTCUT)
            {
                return ((ILFShortcut)maybeReference).EntryReferenced;
            }
            else
            {
                return maybeReference;
            }
        }


        private List<ExistingLinkInfo> GetExistingLinks(ILFEntry entry)
        {
            ILFCollection lfLinks = entry.FindLinks();
            List<ExistingLinkInfo> result = new List<ExistingLinkInfo>(lfLinks.Count);
            foreach (LFEntryLink entryLink in lfLinks)
            {
                ExistingLinkInfo newInfo = new ExistingLinkInfo(entryLink, entry);
                result.Add(newInfo);
            }
            return result;
        }

        private ExistingLinkInfo FindExistingLink(List<ExistingLinkInfo> existingLinks, LinkChangeInfo changeInfo)
        {

            foreach (ExistingLinkInfo existing in existingLinks)
            {
                // The other entry matches either by the ID in the change or by the ID that ID
                // resolves to. For example, a change naming shortcut 40 that points to entry 12
                // matches an existing link to 12. The resolution is evaluated only after the type
                // and direction match and the direct IDs differ, and it repeats a database lookup
                // for each such candidate.
                if (existing.linkTypeId == changeInfo.linkTypeId
                 && existing.isSource == changeInfo.isSource
                 && (existing.otherEntryId == changeInfo.otherEntryId
                  || existing.otherEntryId == GetRealEntry(existing.entryLink.Source.Database, changeInfo.otherEntryId).ID))
                {
                    return existing;
                }
            }
            return null;
        }

        private class ExistingLinkInfo
        {
            public int linkTypeId;
            public int otherEntryId;
            public bool isSource;
            public string notes;
            public LFEntryLink entryLink;

            public ExistingLinkInfo(LFEntryLink newEntryLink, ILFEntry originatingEntry)
            {
                entryLink = newEntryLink;
                LFLinkType theLinkType = entryLink.LinkType;
                linkTypeId = theLinkType.ID;

                ILFEntry source = entryLink.Source;
                ILFEntry target = entryLink.Target;

                // Direction is decided by ID. For a link from the entry to itself, isSource is
                // true and otherEntryId is the entry's own ID.
                isSource = source.ID == originatingEntry.ID;
                otherEntryId = isSource ? target.ID : source.ID;
                
                notes = entryLink.Notes;
            }

        }
    }


    public class EntryLinkInfo : IComparable<EntryLinkInfo>
    {
        public int linkTypeId;
        public bool isSource;
        public int otherEntryId;
        public string notes;
        public bool areNotesConflicted;
        private EntryLinkInfo()
        {
        }

        private EntryIdToName m_entryIdToNameFunc;

        public EntryLinkInfo(EntryIdToName entryIdToNameFunc )
        {
            m_entryIdToNameFunc = entryIdToNameFunc;
        }
        
        /// <summary>
        /// Compares the other object's name with this one's, so sorting gives descending name
        /// order; with names "A" and "B", "B" comes first. It needs the name function that the
        /// public constructor stores.
        /// </summary>
        public int CompareTo(EntryLinkInfo other)
        {
            return m_entryIdToNameFunc(other.otherEntryId).CompareTo(m_entryIdToNameFunc(otherEntryId));
        }

    }
}
