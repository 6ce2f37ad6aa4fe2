using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Metadata;

namespace Obnevio.WebAccess.Common
{

    /**
     * Provides object-oriented interface to get to LF metadata and update
     * such metadata.
     */
    public partial class MetadataWrapper : IMetadataWrapper
    {
        /// <summary>
        /// Entries edited or summarized together; order is kept from the constructor array and
        /// decides which entry counts as the first round.
        /// </summary>
        private IList<ILFHasTemplate> _entries;

        // Use singular Database for all entries going forward.
        // We don't support multi-repository saves anymore.
        private LFDatabase _database;
        private Dictionary<int, ILFEntry> _referencedEntries = null;

        public int IgnoreLastModifiedTimes { get; set; }

        /// <summary>
        /// An empty array leaves _database null, so later calls that use it (template names, field
        /// wrappers) need at least one entry.
        /// </summary>
        public MetadataWrapper(ILFHasTemplate[] entryList)
        {
            _entries = new List<ILFHasTemplate>(entryList);
            if (_entries.Count > 0)
            {
                // Only the first entry's database is kept; every other entry is assumed to live in
                // the same repository.
                _database = _entries[0].Database;
            }

            _referencedEntries = new Dictionary<int, ILFEntry>();

            this.IgnoreLastModifiedTimes = 0;
        }

        private List<MetadataSectionWrapper> GetSectionsList(bool processFields, bool processTags, bool processLinks, bool processLinkedGroups, bool processVersionControl, bool processDigitalSignatures, bool showLatestSigsOnly, HttpServerUtility server, HttpSessionState session)
        {
            var sectionsToProcess = new List<MetadataSectionWrapper>();
            // DateTime.MinValue is handed to every section as the time value, so no section is
            // given the real current time here.
            var utcNow = DateTime.MinValue;

            if (processFields)
            {
                sectionsToProcess.Add(new EntryFieldWrapper(_database, server, session, utcNow));
            }

            if (processTags)
            {
                sectionsToProcess.Add(new EntryTagWrapper(server, utcNow));
            }

            if (processLinks)
            {
                sectionsToProcess.Add(new LinkWrapper(server, utcNow));
            }

            if (processLinkedGroups)
            {
                sectionsToProcess.Add(new LinkedGroupsWrapper(server, session, utcNow));
            }

            if (processVersionControl)
            {
                sectionsToProcess.Add(new VersioningWrapper(utcNow, server, session));
            }

            if (processDigitalSignatures)
            {
                sectionsToProcess.Add(new DigitalSignaturesWrapper(utcNow, showLatestSigsOnly, session));
            }

            return sectionsToProcess;
        }

        public PartialMetadataInfo SummarizeMetadata(bool processFields, bool processTags, bool processLinks, bool processLinkedGroups, bool processVersionControl, bool processDigitalSignatures, bool showLatestSigsOnly)
        {
            return this.SummarizeMetadata(processFields, processTags, processLinks, processLinkedGroups, processVersionControl, processDigitalSignatures, showLatestSigsOnly, null, null);
        }

        public PartialMetadataInfo SummarizeMetadata(bool processFields, bool processTags, bool processLinks, bool processLinkedGroups, bool processVersionControl, bool processDigitalSignatures, bool showLatestSigsOnly, HttpServerUtility server, HttpSessionState session)
        {
            var summarizeStartDate = DateTime.Now;

            var sectionsToProcess = GetSectionsList(processFields, processTags, processLinks, processLinkedGroups, processVersionControl, processDigitalSignatures, showLatestSigsOnly, server, session);

            var entriesNoTemplateIDs = new List<ILFHasTemplate>();

            // Entries with a template are processed first and the rest afterwards, so each section
            // sees templated entries before untemplated ones regardless of input order.
            foreach (var entry in _entries)
            {
                var templateId = MetadataUtility.GetTemplateIDByEntryID(_database, entry.ID);

                // A template lookup result of -1 marks an entry with no template; such entries are
                // deferred to the second loop.
                if (templateId == -1)
                {
                    entriesNoTemplateIDs.Add(entry);
                }
                else
                {
                    foreach (var section in sectionsToProcess)
                    {
                        section.Process(entry);
                    }
                }
            }

            // For entries without Template IDs, we have no better option but to call COM APIs
            foreach (var entry in entriesNoTemplateIDs)
            {
                foreach (var section in sectionsToProcess)
                {
                    section.Process(entry);
                }
            }

            // Sections add their results in the order GetSectionsList built them, fields first
            // when requested.
            var result = new PartialMetadataInfo(session);
            foreach (var section in sectionsToProcess)
            {
                section.AddResult(result);
            }

            // Logged at Critical level so the elapsed time is written even when lower levels are
            // filtered out.
            Logger.LogMessage(Logger.LogLevel.Critical, "Regular Metadata summarized: {0}ms", (DateTime.Now - summarizeStartDate).TotalMilliseconds);

            return result;
        }

        public PartialMetadataInfo SummarizeMetadataWithNoCheck(bool processFields, bool processTags, bool processLinks, bool processLinkedGroups, bool processVersionControl, bool processDigitalSignatures, bool showLatestSigsOnly, HttpServerUtility server, HttpSessionState session)
        {
            // Fields are left out of the shared list here and handled as one batch below from
            // entry IDs, instead of entry by entry.
            var sectionsToProcess = GetSectionsList(false, processTags, processLinks, processLinkedGroups, processVersionControl, processDigitalSignatures, showLatestSigsOnly, server, session);

            // We will process fields separately to make use of ObnevioPath parameter in PDE
            // We wont have to call COM for each entry (which is very time consuming)
            if (processFields)
            {
                // Built without a time value, unlike the field wrapper in GetSectionsList.
                var fieldsWrapper = new EntryFieldWrapper(_database, server, session);
                // In this case, the caller is advised to submit all the entries in this array with their full info (i.e. entirely triple-mash data)
                var entryIDs = _entries.Select(entry => entry.ID).ToArray();
                fieldsWrapper.ProcessFieldsWithNoCheck(entryIDs);
                // Inserted at index 0 so field results are added before every other section,
                // matching the order of SummarizeMetadata.
                sectionsToProcess.Insert(0, fieldsWrapper);
            }

            var result = new PartialMetadataInfo(session);
            foreach (var section in sectionsToProcess)
            {
                section.AddResult(result);
            }

            return result;
        }

        /**
         * Get template info, field info, tag info, version control, and link info for all the entries
         * represented by this MetadataWrapper object.  This is usually called after a save or load
         * has been done, and the idea is that we want to gather all sort of metadata info in our
         * sampling for the client's updated UI.
         */
        private MetadataInfo GetMetadataInfo(EntryFieldWrapper fieldsWrapper, EntryTagWrapper tagsWrapper, LinkWrapper linksWrapper, LinkedGroupsWrapper linkedGroupsWrapper)
        {
            return this.GetMetadataInfo(fieldsWrapper, tagsWrapper, linksWrapper, linkedGroupsWrapper, null, null, null, null);
        }

        private MetadataInfo GetMetadataInfo(EntryFieldWrapper fieldsWrapper, EntryTagWrapper tagsWrapper, LinkWrapper linksWrapper, LinkedGroupsWrapper linkedGroupsWrapper, VersioningWrapper versionControlWrapper, DigitalSignaturesWrapper digSigsWrapper, HttpServerUtility server, HttpSessionState session)
        {
            MetadataInfo metadataInfo = new MetadataInfo();
            metadataInfo.templateId = fieldsWrapper.TemplateId;
            metadataInfo.templateName = fieldsWrapper.TemplateName;
            metadataInfo.isTemplateConflicted = fieldsWrapper.IsTemplateConflicted;
            metadataInfo.AllowTemplateChange = fieldsWrapper.AllowTemplateChange;
            metadataInfo.templateFields = fieldsWrapper.TemplateFields;
            metadataInfo.supplementalFields = fieldsWrapper.SupplementalFields;
            metadataInfo.tags = tagsWrapper.Tags;

            // Links, versions, versioning and signatures are only reported for a single entry;
            // with two or more entries they are null.
            metadataInfo.links = (_entries.Count > 1) ? null : linksWrapper.Links;
            var otherEntries = new List<OtherEntryInfo>();

            metadataInfo.versions = (_entries.Count > 1) ? null : linkedGroupsWrapper.Versions;
            metadataInfo.versioning = (_entries.Count > 1 || versionControlWrapper == null) ? null : versionControlWrapper.VersioningData;
            metadataInfo.signatures = (_entries.Count > 1 || digSigsWrapper == null) ? null : digSigsWrapper.SignatureData;

            // Check-out state and the versions error are copied even for several entries.
            metadataInfo.IsCheckedOutByAnother = linkedGroupsWrapper.IsCheckedOutByAnother;
            metadataInfo.versionsErrMsg = linkedGroupsWrapper.ErrorMessage;

            foreach (ILFEntry entry in linksWrapper.ReferencedEntries)
            {
                OtherEntryInfo entryInfo = new OtherEntryInfo(entry, server, session);
                otherEntries.Add(entryInfo);
            }

            metadataInfo.referencedEntries = otherEntries.ToArray();

            return metadataInfo;
        }

        public void UpdateMetadata(MetadataChanges newMetadata, SessionCountObj sessionCountObj, ref int templateColor)
        {
            EntryFieldUpdater fieldsUpdater = new EntryFieldUpdater(_database, newMetadata.newTemplateId, newMetadata.removeTemplate, newMetadata.fieldChanges, sessionCountObj);
            EntryTagUpdater tagsUpdater = new EntryTagUpdater(_database, newMetadata.tagChanges);
            LinkUpdater linksUpdater = new LinkUpdater(newMetadata.linkChanges);
            // True only for the first entry so the tag updater can treat it differently from the
            // rest.
            bool firstRound = true;
            LFDatabase database = null;
            foreach (ILFHasTemplate entry in this._entries)
            {
                if (database == null)
                {
                    database = entry.Database;
                }
                fieldsUpdater.UpdateFields(entry);
                tagsUpdater.UpdateTags((ILFEntry)entry, firstRound);
                // Links are applied to documents only; folders get field and tag changes but no
                // link changes.
                if (entry.EntryType == EntryType.EntryTypeDocument)
                {
                    linksUpdater.UpdateLinks((ILFEntry)entry);
                }
                // Each entry is saved right after its changes, so a failure on a later entry
                // leaves earlier entries already saved.
                entry.Update();
                Logger.LogMessage(Logger.LogLevel.Debug, "Update called for entry ID: {0}", entry.ID);
                firstRound = false;
            }
            // Outgoing color codes: -1 when the template is removed, -2 when the new template ID
            // is 0, otherwise the color read for the template. A negative ID or a null database
            // leaves the caller's value unchanged.
            if (newMetadata.removeTemplate == true)
            {
                templateColor = -1;
            }
            else if (newMetadata.newTemplateId == 0)
            {
                templateColor = -2;
            }
            else if (newMetadata.newTemplateId > 0 && newMetadata.removeTemplate == false && database != null)
            {
                int color = GetTemplateColorByTemplateID(database, newMetadata.newTemplateId);
                templateColor = color;
            }        
        }

        /// <summary>
        /// We look up the template color by template ID
        /// </summary>
        public int GetTemplateColorByTemplateID(LFDatabase db, int templateID)
        {
            string commandString;
            // Stays -1 when the template has no row or its color column is null.
            var templateColor = -1;
            // The ID is an int, so formatting it into the query text can only insert digits and a
            // sign.
            commandString = string.Format("select pset_color from lf.pset where pset_id = {0}", templateID);
            LFQuery query = db.CreateQuery();
            query.Command = commandString;
            query.BeginSearch(true);
            ILFQueryResult queryResult = query.GetResult();
            long columnCount = queryResult.ColumnCount;

            // Templates will return: column #1 is color. 
            if (columnCount >= 1)
            {
                while (queryResult.Next())
                {
                    // Column indexes here are 1-based, so index 1 is the first column, the color.
                    LFQueryColumn column = (LFQueryColumn)queryResult.GetColumnByIndex(1);
                    if (column != null && !column.IsNull)
                    {
                        // If several rows come back, the last non-null color wins; a non-numeric
                        // value throws FormatException.
                        templateColor = int.Parse(column.String);
                    }
                }
            }
            // Not reached when a query step or int.Parse throws, so the query is only disposed on
            // success.
            query.Dispose();
            return templateColor;
        }

        /**
         * Update all the entries represented by this MetadataWrapper object with the given
         * metadata.  This update operation should only be done once per web request, and
         * no further Update() calls should be made on this object.  While Update() supports
         * posting form data for multiple entries, it is only designed to do a bulk update
         * of the same metadata to all the applicable entries (such as when the user selects
         * to modify data for two documents on the UI, metadata info changes will be made
         * to both at the same time -- the most common usage pattern when a user selects file
         * and folder of the same name.
         */
        public bool UpdateMetadata(MetadataChanges newMetadata, SessionCountObj sessionCountObj)
        {
            bool tagChanged = false;
            EntryFieldUpdater fieldsUpdater = new EntryFieldUpdater(_database, newMetadata.newTemplateId, newMetadata.removeTemplate, newMetadata.fieldChanges, sessionCountObj);
            EntryTagUpdater tagsUpdater = new EntryTagUpdater(_database, newMetadata.tagChanges);
            LinkUpdater linksUpdater = new LinkUpdater(newMetadata.linkChanges);
            bool firstRound = true;
            // Meant to run once per request; calling it again repeats every change on every entry.
            foreach (ILFHasTemplate entry in this._entries)
            {
                fieldsUpdater.UpdateFields(entry);
                // Overwritten for every entry, so the return value reflects only the last entry's
                // tag update.
                tagChanged = tagsUpdater.UpdateTags((ILFEntry)entry, firstRound);
                if (entry.EntryType == EntryType.EntryTypeDocument)
                {
                    linksUpdater.UpdateLinks((ILFEntry)entry);
                }
                entry.Update();
                Logger.LogMessage(Logger.LogLevel.Debug, "Update called for entry ID: {0}", entry.ID);
                firstRound = false;
            }

            return tagChanged;
        }

        public string[] GetAllTemplateNames()
        {
            HttpContext current = HttpContext.Current;
            HttpServerUtility Server = current.Server;

            ILFCollection templates = this._database.GetAllTemplates();
            string[] names = new string[templates.Count];
            // The template collection is 1-based; names[i - 1] maps it onto the 0-based array.
            for (int i = 1; i <= templates.Count; i++)
            {
                LFTemplate template = (LFTemplate)templates[i];
                // Names are HTML-encoded before they reach the client.
                names[i - 1] = Server.HtmlEncode(template.Name);
            }

            return names;
        }

        /**
         * Get entry tags for all the entries open in this session.  This does not actually
         * use MetadataWrapper encapsulation because attribute summarization is different
         * from the regular UI flow in that it provides consolidated attribute validity info
         * as opposed to one validity per entry.
         */
        public AllTagEntryInfo SummarizeTagInfo(ILFPLockData plockData)
        {
            bool firstRound = true;
            EntryTagWrapper wrapper = new EntryTagWrapper();
            foreach (ILFHasTemplate entry in this._entries)
            {
                // The first entry seeds the summary and later entries are merged into it with the
                // given lock data.
                wrapper.SummarizeTags((ILFEntry)entry, firstRound, plockData);
                firstRound = false;
                Logger.LogMessage(Logger.LogLevel.Debug, "Tags summarized for ID: {0}", entry.ID);
            }

            return new AllTagEntryInfo() { appliedTags = wrapper.Tags, appliedTagDefinitions = wrapper.AppliedTags };
        }


        /**
         * Get entry links for all the entries open in this session.  This does not actually
         * use MetadataWrapper encapsulation because link summarization is different
         * from the regular UI flow in that it provides unified link info as opposed to
         * one link per entry.
         */
        public AllLinkInfo SummarizeLinkInfo()
        {
            bool firstRound = true;
            LinkWrapper wrapper = new LinkWrapper();
            foreach (ILFHasTemplate entry in this._entries)
            {
                // Folders are skipped for links, yet still clear firstRound, so if the first entry
                // is a folder, no document is summarized as the first round.
                if (entry.EntryType == EntryType.EntryTypeDocument)
                {
                    wrapper.SummarizeLinks((ILFEntry)entry, firstRound);
                }
                firstRound = false;
                Logger.LogMessage(Logger.LogLevel.Debug, "Links summarized for ID: {0}", entry.ID);
            }

            AllLinkInfo allLinks = new AllLinkInfo();
            allLinks.links = wrapper.Links;

            LFLinkType[] appliedLinkTypes = wrapper.AppliedLinkTypes;
            allLinks.appliedLinkDefinitions = new LinkDefinition[appliedLinkTypes.Length];
            for (int i = 0; i < appliedLinkTypes.Length; i++)
            {
                allLinks.appliedLinkDefinitions[i] = new LinkDefinition(appliedLinkTypes[i]);
            }

            // Update the referenced entries list by appling any newly-obtained entries to it
            ILFEntry[] appliedReferencedEntries = wrapper.ReferencedEntries;
            foreach (ILFEntry entry in appliedReferencedEntries)
            {
                // Keyed by entry ID so repeated summaries add each referenced entry once and keep
                // the first instance seen.
                if (!_referencedEntries.ContainsKey(entry.ID))
                {
                    _referencedEntries.Add(entry.ID, entry);
                }
            }

            return allLinks;
        }

        public OtherEntryInfo[] ReferencedEntries
        {
            get
            {
                // Built fresh on every read from the current HTTP context, so it needs an active
                // request with a session.
                List<OtherEntryInfo> otherEntriesInfo = new List<OtherEntryInfo>(_referencedEntries.Count);

                HttpContext current = HttpContext.Current;

                foreach (ILFEntry entry in _referencedEntries.Values)
                {
                    otherEntriesInfo.Add(new OtherEntryInfo(entry, current.Server, current.Session));
                }

                return otherEntriesInfo.ToArray();
            }
        }
    }
}
