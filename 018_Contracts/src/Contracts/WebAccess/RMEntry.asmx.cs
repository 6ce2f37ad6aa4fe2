/*
 * Defines serializable data carriers for entries, plus a small shutdown hook. EntryProperties does
 * the real work: its folder and document constructors chain into one private constructor, which
 * reads a single-row listing of the entry and fills the shared fields. Each public constructor
 * then adds the fields specific to its entry type. The version constructor does not chain; it
 * builds from the version and its statistics and uses fixed defaults for everything else.
 * LongPollShutdownNotifier links the hosting environment's shutdown signal to a
 * CancellationTokenSource supplied by its creator.
 */
using System;
using System.Linq;
using System.Web.Services;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Xml.XPath;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Spatial;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System.Text;
using Obnevio.WebAccess.Common.Wopi;
using System.Web;
using System.Web.Hosting;
using System.Threading;
using LfPortable.Security.Principal;
using Web.Util;

namespace Contracts.WebAccess
{
    /// <summary>
    /// When the hosting environment asks registered objects to stop, this cancels the token source
    /// handed in, so anything waiting on that token wakes up.
    /// </summary>
    internal class LongPollShutdownNotifier : IRegisteredObject
    {
        /// <summary>
        /// Not created here; the caller that built the notifier holds the same source and observes
        /// its cancellation.
        /// </summary>
        private CancellationTokenSource tokenSource;

        public LongPollShutdownNotifier(CancellationTokenSource tokenSource)
        {
            this.tokenSource = tokenSource;
        }

        /// <summary>
        /// Unregisters first, as the hosting environment expects a stopped object to do, and then
        /// cancels; the immediate flag is ignored because cancelling is already instant.
        /// </summary>
        public void Stop(bool immediate)
        {
            HostingEnvironment.UnregisterObject(this);
            tokenSource.Cancel();
        }
    }

    /// <summary>
    /// These are the form values for a single field. These are the values needed to render
    /// the form for that given field.
    /// </summary>
    [Serializable]
    public class FieldFormValues
    {
        /// <summary>
        /// array of arrays containing possible values for this field
        /// </summary>
        public string[][] values;
        /// <summary>
        /// Mapping of form value to display text. This is used in the case of containing filters,
        /// which have a different display text than property.
        /// </summary>
        public Dictionary<string, string> display = new Dictionary<string, string>();
    }

    [Serializable]
    public class ReportCol
    {
        public string Code;
        public Dictionary<string, bool> aggregate;
    }

    [Serializable]
    public class FieldDefinitionCompletion
    {
        public string name;
        public int id;
        public bool isIndexed;
    }

    /// <summary>
    /// Every value is computed in a constructor, and the entry constructors issue repository
    /// listing queries, so building one costs at least one round trip. Dates and sizes are stored
    /// as display strings, not raw values.
    /// </summary>
    [Serializable]
    public class EntryProperties
    {
        public string CreationDate { get; set; }
        /// <summary>
        /// Last user to perform any modification to the entry (ModifiedBy)
        /// </summary>
        public string LastModified { get; set; }
        /// <summary>
        /// Filled from the modifier-name column and left null when that column is null, unlike
        /// LockedBy and CheckedOutBy, which fall back to an empty string.
        /// </summary>
        public string LastModifiedBy { get; set; }
        public string ElectronicFileLastModified { get; set; }
        /// <summary>
        /// Creator of the entry (CreatedBy)
        /// </summary>
        public string Creator { get; set; }
        public string Owner { get; set; }

        /// <summary>
        /// Stays 0 unless the session has the extended feature right, so a 0 here can mean "hidden"
        /// rather than a real id.
        /// </summary>
        public int EntryId { get; set; }
        public int ParentId { get; set; }
        /// <summary>
        /// Path of the entry in the repository
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// Full Path of the entry.
        /// </summary>
        public string FullPath { get; set; }

        public int PageCount { get; set; }
        /// <summary>
        /// Holds a localized true/false string for entries and is null for versions.
        /// </summary>
        public string Indexed { get; set; }
        public string VolumeName { get; set; }
        public string TemplateName { get; set; }
        public string DisplayTemplateName { get; set; }
        public int TagCount { get; set; }
        /// <summary>
        /// Kept in step with TagCount in every constructor: TagCount always equals TagIds.Length.
        /// </summary>
        public int[] TagIds { get; set; }

        /// <summary>
        /// For versions this is always READ, not a value read from the repository.
        /// </summary>
        public EntryRights EffectiveRights { get; set; }

        public string Type { get; set; }
        /// <summary>
        /// Whether or not the doc has electronic content
        /// </summary>
        public bool IsEdoc { get; set; }

        /// <summary>
        /// Human-readable size text; set only when extended rights are present and the entry is an
        /// electronic document.
        /// </summary>
        public string EdocSize { get; set; }

        public string Extension { get; set; }

        public string MimeType { get; set; }

        /// <summary>
        /// Falls back to the localized "no electronic file" text whenever statistics are
        /// unavailable or rights are missing.
        /// </summary>
        public string EdocPath { get; set; }

        /// <summary>
        /// Account names resolved from security identifiers; an empty string means nobody. The
        /// document constructor tests this field to decide whether to load lock details.
        /// </summary>
        public string CheckedOutBy { get; set; }
        public string LockedBy { get; set; }
        public string CheckoutComment { get; set; }
        public string CheckoutTimestamp { get; set; }
        /// <summary>
        /// True when the lock belongs to another identity or is a WOPI lock, in which case the
        /// current user cannot change the checkout.
        /// </summary>
        public bool CheckoutReadonly { get; set; }

        public bool CheckoutBySystem { get; set; }

        public bool NewDocsVersionControlled { get; set; }

        public string LatestVersion { get; set; }

        /// <summary>
        /// Both classification ids stay 0 when the column is null or the parent is not queried.
        /// </summary>
        public int ClassificationLevelId { get; set; }

        public int ParentClassificationLevelId { get; set; }

        public string FolderFilterExpression { get; set; }

        public bool InheritFilterExpression { get; set; }

        /// <summary>
        /// Filled from the listing's document-size column and only for extended queries; an empty
        /// string means the column was null.
        /// </summary>
        public string TotalSize { get; set; }

        public bool CanSeeExtendedProperties { get; set; }

        /// <summary>
        /// Null unless an extended query was made with a field list; values are strings, with null
        /// data turned into "".
        /// </summary>
        public List<EntryFieldValue> Fields { get; set; }

        public bool HasGeographyData { get; set; }

        /// <summary>
        /// Latitude and longitude are meaningful only when HasGeographyData is true; otherwise both
        /// stay 0.
        /// </summary>
        public double GeoLatitude { get; set; }

        public double GeoLongitude { get; set; }

        public string GeographyText { get; set; }

        /// <summary>
        /// Shared by the folder and document constructors. It collects all needed columns into one
        /// SingleEntryListing, reads row 1, and then fills tags, classification and geography
        /// through extra lookups that log their failures instead of throwing.
        /// </summary>
        private EntryProperties(EntryInfo entry, WARepository repo, bool queryExtendedProperties = false, List<BasicFieldDefinition> fields = null)
        {
            // Computed first because it gates EntryId here and the size and path details in the
            // document constructor.
            CanSeeExtendedProperties = repo.SessionAdapter.HasAllFeatureRights(FeatureRights.Extended);

            ISessionLocale sessionLocale = entry.Session.GetSessionLocale();

            // Set the members that do not come from getentries API.
            Creator = entry.Creator;
            Owner = entry.Owner;
            EntryId = CanSeeExtendedProperties ? entry.Id : 0;// Only give entry id if user has permission.

            Indexed = entry.IsIndexed ? StringTable.GetString("BOOLEAN_TRUE") : StringTable.GetString("BOOLEAN_FALSE");
            VolumeName = entry.VolumeName;
            TemplateName = entry.TemplateName;

            Dictionary<string, PropertyCollection> templateProperties = repo.TemplateProperties;
            // The display name is looked up only for templates known to the repository. When it is
            // missing or empty, the raw name is used, so a template "Invoices" without a display
            // name shows as "Invoices".
            if (TemplateName != null && templateProperties.ContainsKey(TemplateName))
            {
                DisplayTemplateName = MetadataUtility.getDisplayName(TemplateName, templateProperties, repo);
            }
            if (DisplayTemplateName == null || DisplayTemplateName.Length == 0)
            {
                DisplayTemplateName = TemplateName;
            }
            ParentId = entry.ParentId;
            // Any other entry type leaves Type null.
            switch (entry.EntryType)
            {
                case EntryType.SHORTCUT:
                    Type = StringTable.GetString("SHORTCUT");
                    break;
                case EntryType.FOLDER:
                    Type = StringTable.GetString("FOLDER");
                    break;
                case EntryType.RECORD_SERIES:
                    Type = StringTable.GetString("RECORD_SERIES");
                    break;
                case EntryType.DOCUMENT:
                    Type = StringTable.GetString("DOCUMENT");
                    break;
                default:
                    break;
            }

            Path = MetadataUtility.GetParentFolderPath(entry);

            // Entries with an id of 1 or less keep FullPath null.
            if (entry.Id > 1)
            {
                FullPath = EntryPath.Normalize(entry.Path);
            }
            
            SingleEntryListing sel = null;
            EntryListingSettings settings = new EntryListingSettings();
            // Every column read later through GetDatum is requested here. The size,
            // last-modified-file and version columns and the custom fields are added only for
            // extended queries, matching the guarded reads further down.
            if (queryExtendedProperties)
            {
                if (fields != null)
                {
                    foreach (BasicFieldDefinition field in fields)
                    {
                        // Custom fields are requested by name and later read back with the same
                        // name.
                        settings.AddColumn(field.name);
                    }
                }
                settings.AddColumn(SystemColumn.DOC_SIZE);
                settings.AddColumn(SystemColumn.ELEC_FILE_LAST_MODIFIED);
                settings.AddColumn(SystemColumn.LATEST_VERSION_NUMBER);
            }
            settings.AddColumn(SystemColumn.ENTRY_CREATION_TIME);
            settings.AddColumn(SystemColumn.ENTRY_MODIFICATION_TIME);
            settings.AddColumn(SystemColumn.ModifierName);
            settings.AddColumn(SystemColumn.EFFECTIVE_RIGHTS);
            settings.AddColumn(SystemColumn.LOCKED_BY);
            settings.AddColumn(SystemColumn.CHECKED_OUT_BY);
            settings.AddColumn(SystemColumn.PAGE_COUNT);
            settings.AddColumn(SystemColumn.EXTENSION);
            settings.AddColumn(SystemColumn.MIME_TYPE);
            settings.AddColumn(SystemColumn.HAS_TAGS);
            settings.AddColumn(SystemColumn.CLASSIFICATION_LEVEL_ID);
            settings.AddColumn(SystemColumn.AUTO_VERSION);
            settings.AddColumn(SystemColumn.GEOGRAPHY_WKB);
            settings.AddColumn(SystemColumn.GEOGRAPHY_TEXT);

            // The listing covers only this entry, so each read below uses row 1.
            sel = new SingleEntryListing(entry.Id, settings, repo.Session);

            CreationDate = sessionLocale.Format((DateTime)sel.GetDatum(1, SystemColumn.ENTRY_CREATION_TIME), LocaleFormat.ShortDateTime);
            LastModified = sessionLocale.Format((DateTime)sel.GetDatum(1, SystemColumn.ENTRY_MODIFICATION_TIME), LocaleFormat.ShortDateTime);

            if (queryExtendedProperties)
            {
                if (fields != null)
                {
                    List<EntryFieldValue> Fields1 = new List<EntryFieldValue>();
                    foreach (BasicFieldDefinition field in fields)
                    {
                        EntryFieldValue entryFieldValue = new EntryFieldValue()
                        {
                            value = sel.GetDatum(1, field.name) == null ? "" : sel.GetDatum(1, field.name).ToString(),
                            name = field.name,
                            id = field.id
                        };
                        Fields1.Add(entryFieldValue);
                    }
                    Fields = Fields1;
                }
                // The size column is unboxed as long and turned into readable text; a null column
                // gives "".
                TotalSize = sel.GetDatum(1, SystemColumn.DOC_SIZE) == null ? "" : Utils.ConvertBytesToString((long)(sel.GetDatum(1, SystemColumn.DOC_SIZE)));
                ElectronicFileLastModified = sel.GetDatum(1, SystemColumn.ELEC_FILE_LAST_MODIFIED) == null ? "" : sessionLocale.Format((DateTime)sel.GetDatum(1, SystemColumn.ELEC_FILE_LAST_MODIFIED), LocaleFormat.ShortDateTime);
                LatestVersion = sel.GetDatum(1, SystemColumn.LATEST_VERSION_NUMBER) == null ? "" : sel.GetDatum(1, SystemColumn.LATEST_VERSION_NUMBER).ToString();
            }

            if (sel.GetDatum(1, SystemColumn.ModifierName) != null)
            {
                LastModifiedBy = (string)sel.GetDatum(1, SystemColumn.ModifierName);//Activity modification user
            }
            EffectiveRights = (EntryRights)sel.GetDatum(1, SystemColumn.EFFECTIVE_RIGHTS);

            if (sel.GetDatum(1, SystemColumn.LOCKED_BY) != null)
            {
                // Lock holders come back as security identifiers and are turned into account names
                // through the cache.
                LFSecurityIdentifier SID_lockedBy = (LFSecurityIdentifier)sel.GetDatum(1, SystemColumn.LOCKED_BY);
                LockedBy = AccountNameCache.Lookup(SID_lockedBy, repo);
            } else
            {
                LockedBy = "";
            }

            // Kept in this outer scope because the metadata-cache check below compares it with the
            // current user's identifier.
            LFSecurityIdentifier SID_checkedOutBy = null;

            if (sel.GetDatum(1, SystemColumn.CHECKED_OUT_BY) != null)
            {
                SID_checkedOutBy = (LFSecurityIdentifier)sel.GetDatum(1, SystemColumn.CHECKED_OUT_BY);
                CheckedOutBy = AccountNameCache.Lookup(SID_checkedOutBy, repo);
            }
            else
            {
                CheckedOutBy = "";
            }
            if (sel.GetDatum(1, SystemColumn.PAGE_COUNT) != null)
            {
                PageCount = (int)sel.GetDatum(1, SystemColumn.PAGE_COUNT);
            }

            if (sel.GetDatum(1, SystemColumn.EXTENSION) != null)
            {
                Extension = (string)sel.GetDatum(1, SystemColumn.EXTENSION);
            }
            if (sel.GetDatum(1, SystemColumn.MIME_TYPE) != null)
            {
                MimeType = (string)sel.GetDatum(1, SystemColumn.MIME_TYPE);
            }

            // A metadata cache is looked for only when the current user holds the checkout,
            // compared by SID string. Shortcuts are resolved to their target document, and other
            // non-document types leave documentForCacheCheck null. Any failure is logged and
            // leaves hasMetadataCache false, so tags then come from the repository.
            bool hasMetadataCache = false;
            DocumentInfo documentForCacheCheck = null;
            try
            {
                // Not checked out by other users
                if (SID_checkedOutBy != null && SID_checkedOutBy.ToString() == repo.TrusteeInfo.Sid.ToString())
                {
                    if (entry.EntryType == EntryType.SHORTCUT)
                    {
                        documentForCacheCheck = Document.GetDocumentInfo(((ShortcutInfo)entry).TargetId, repo.Session);
                    }
                    else if (entry.EntryType == EntryType.DOCUMENT)
                    {
                        documentForCacheCheck = (DocumentInfo)entry;
                    }
                    if (documentForCacheCheck != null)
                    {
                        hasMetadataCache = MetadataSerializer.MetadataCacheExists(documentForCacheCheck, repo);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }

            // Cached metadata takes precedence over repository tags. Tag names are mapped to ids
            // through the tag cache, and names that fail to resolve are logged and skipped: with
            // three cached tags and one unknown, TagIds has two entries and TagCount is 2.
            if (hasMetadataCache)
            {
                // Document has Metadata Cache
                MetadataObject mo = MetadataSerializer.GetMetadataObjectFromXml(MetadataSerializer.GetDocumentMetadataCache(documentForCacheCheck, repo), repo);

                List<int> tagInts = new List<int>();
                foreach (string tag in mo.tagValues.Keys)
                {
                    try
                    {
                        tagInts.Add(repo.TagCache.GetTagInfo(tag, repo).Id);
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                    }
                }
                TagIds = tagInts.ToArray();
                TagCount = TagIds.Length;
            }
            else if ((bool)sel.GetDatum(1, SystemColumn.HAS_TAGS))
            {
                // Contains non-field tags
                List<AssignedTag> tags = entry.GetAssignedTags();
                TagCount = tags.Count;
                TagIds = new int[TagCount];
                AssignedTag[] tagsArray = new AssignedTag[TagCount];
                tags.CopyTo(tagsArray);
                for (int k = 0; k < TagCount; k++)
                {
                    TagIds[k] = tagsArray[k].TagId;
                }
            }
            else
            {
                // no tags, svaes time on get tags call
                TagCount = 0;
                TagIds = new int[0];
            }
            if (sel.GetDatum(1, SystemColumn.CLASSIFICATION_LEVEL_ID) != null)
            {
                ClassificationLevelId = (int)sel.GetDatum(1, SystemColumn.CLASSIFICATION_LEVEL_ID);
            }
            // A second one-column listing on the parent runs only when there is a parent id above
            // 0 and the repository defines classification levels. A failure is logged and leaves
            // ParentClassificationLevelId at 0.
            if (entry.ParentId > 0 && repo.ClassificationLevels.Count > 0)
            {
                try
                {
                    SingleEntryListing selParent = null;
                    EntryListingSettings settingsParent = new EntryListingSettings();
                    settingsParent.AddColumn(SystemColumn.CLASSIFICATION_LEVEL_ID);
                    selParent = new SingleEntryListing(entry.ParentId, settingsParent, repo.Session);
                    if (selParent.GetDatum(1, SystemColumn.CLASSIFICATION_LEVEL_ID) != null)
                    {
                        ParentClassificationLevelId = (int)selParent.GetDatum(1, SystemColumn.CLASSIFICATION_LEVEL_ID);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }
            }
            // GeographyText defaults to "". The well-known-binary value is decoded only when
            // non-empty, and only a Point2D sets coordinates; any other shape leaves
            // HasGeographyData false. Decode errors are logged as informational, while failures in
            // the column reads reach the outer catch and are logged as important.
            try
            {
                byte[] gbArray = (byte[])sel.GetDatum(1, SystemColumn.GEOGRAPHY_WKB);
                string gt = (string)sel.GetDatum(1, SystemColumn.GEOGRAPHY_TEXT);

                if (gt != null)
                {
                    GeographyText = gt;
                }
                else
                {
                    GeographyText = "";
                }

                if (gbArray != null && gbArray.Length > 0)
                {
                    try
                    {
                        // Passed by ref so the decoder can advance it; decoding starts at this
                        // fixed offset, not at 0.
                        int index = 4;
                        Geometry geo = GeoConverter.DecodeWkb(gbArray, ref index);
                        if (geo is Point2D)
                        {
                            Point2D geo2D = (Point2D)geo;
                            // The point's Y becomes latitude and its X becomes longitude.
                            GeoLatitude = geo2D.P.Y;
                            GeoLongitude = geo2D.P.X;
                            HasGeographyData = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }
        }

        /// <summary>
        /// Chains with queryExtendedProperties false, so folders never get size, version or
        /// custom-field values. Only the folder-specific flags are added afterwards.
        /// </summary>
        public EntryProperties(FolderInfo folder, WARepository repo) : this(folder, repo, false)
        {
            NewDocsVersionControlled = folder.AutoVersionChildren;
            FolderFilterExpression = folder.FilterExpression;
            InheritFilterExpression = folder.InheritFilter;
        }

        /// <summary>
        /// The base constructor has already run, so MimeType is set; IsEdoc is true exactly when
        /// the listing returned a non-empty MIME type.
        /// </summary>
        public EntryProperties(DocumentInfo doc, WARepository repo, bool queryExtendedProperties = false, List<BasicFieldDefinition> fieldIds = null) : this((EntryInfo)doc, repo, queryExtendedProperties, fieldIds)
        {
            IsEdoc = !String.IsNullOrEmpty(MimeType);

            // Lock details are loaded only when the base constructor found a checkout holder,
            // which avoids reading the persistent lock for documents nobody has checked out.
            if (!String.IsNullOrEmpty(CheckedOutBy))
            {
                PersistentLock pLock = doc.PersistentLock;
                if (pLock != null)
                {
                    // documentInfo doesn't keep locks in sync in Obnevio 2017, this fixes the problem
                    pLock.Refresh(true);

                    ISessionLocale sessionLocale = doc.Session.GetSessionLocale();
                    // The timestamp is built from the session's short date and short time patterns
                    // joined by a space.
                    CheckoutTimestamp = sessionLocale.FormatCustom(pLock.CreationTimestamp, sessionLocale.ShortDatePattern + " " + sessionLocale.ShortTimePattern);
                    // A WOPI lock overrides the lock's own comment with a localized warning and
                    // marks the checkout read-only and system-held. Otherwise the checkout is
                    // read-only unless the session's identity equals the lock owner.
                    if (WopiHelper.HasWopiLock(repo, doc))
                    {
                        CheckoutComment = StringTable.GetString("CHECKOUT_COMMENT_RESERVED_FOR_OFFICE_ONINE_WARNING");
                        CheckoutReadonly = true;
                        CheckoutBySystem = true;
                    }
                    else
                    {
                        CheckoutComment = pLock.Comment;
                        CheckoutReadonly = !repo.SessionAdapter.UserIdentity.Equals(pLock.Owner);
                        CheckoutBySystem = false;
                    }
                }
            }

            DocumentStatistics docStats = null;
            // Size and statistics are fetched only with extended rights on an electronic document.
            // If GetStatistics throws, the error is logged and docStats stays null, so EdocPath
            // shows the "no electronic file" text even though a file exists.
            if (CanSeeExtendedProperties && doc.IsElectronicDocument)
            {
                EdocSize = Utils.ConvertBytesToString(doc.ElecDocumentSize);
                try
                {
                    docStats = doc.GetStatistics();
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }
            }
            EdocPath = docStats != null ? docStats.ElecDocumentPath : StringTable.GetString("DOCUMENT_HAS_NO_ELECTRONIC_FILE_PARAN");
            InheritFilterExpression = true;
        }

        /// <summary>
        /// Builds properties for one stored version without the shared listing. It opens the owning
        /// document uncached and without resolving shortcuts to get its parent and path, takes page
        /// count and size from the version's statistics, and sets fixed defaults for rights, tags,
        /// locks and classification.
        /// </summary>
        public EntryProperties(DocumentVersion version, WARepository repo)
        {
            DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(version.EntryId, OpenOption.DO_NOT_CACHE, ShortcutOption.DO_NOT_RESOLVE);
            ISessionLocale sessionLocale = repo.SessionAdapter.GetSessionLocale();
            DocumentStatistics docStats = version.GetStatistics();

            // Uses a short-date plus long-time format, unlike the short date-time format used for
            // entries.
            CreationDate = DateTimeUtil.GetShortDateLongTimeString(version.CreateDate, sessionLocale);
            LastModified = String.Empty;
            LastModifiedBy = String.Empty;
            Creator = version.Creator;
            Owner = String.Empty;

            ParentId = doc.ParentId;

            Path = MetadataUtility.GetParentFolderPath(doc);
            FullPath = EntryPath.Normalize(doc.Path);

            PageCount = docStats.PageCount;

            Indexed = null;

            VolumeName = String.Empty;
            TemplateName = version.TemplateName;

            Dictionary<string, PropertyCollection> templateProperties = repo.TemplateProperties;
            if (TemplateName != null && templateProperties.ContainsKey(TemplateName))
            {
                DisplayTemplateName = MetadataUtility.getDisplayName(TemplateName, templateProperties, repo);
            }
            if (DisplayTemplateName == null || DisplayTemplateName.Length == 0)
            {
                DisplayTemplateName = TemplateName;
            }
            TagCount = 0;
            TagIds = new int[0];
            EffectiveRights = EntryRights.READ;
            Type = StringTable.GetString("DOCUMENT");

            // A version counts as electronic if it has bytes or a MIME type; a zero-byte version
            // with a MIME type still counts.
            IsEdoc = (docStats.ElecDocumentSize > 0 || !String.IsNullOrEmpty(version.MimeType));
            Extension = version.Extension;
            MimeType = version.MimeType;
            CheckedOutBy = String.Empty;
            LockedBy = String.Empty;
            CheckoutComment = String.Empty;
            CheckoutTimestamp = String.Empty;
            CheckoutReadonly = false;
            CheckoutBySystem = false;

            NewDocsVersionControlled = false;
            ClassificationLevelId = 0;
            ParentClassificationLevelId = 0;
            FolderFilterExpression = String.Empty;
            InheritFilterExpression = true;
            CanSeeExtendedProperties = repo.SessionAdapter.HasAllFeatureRights(FeatureRights.Extended);
            EdocPath = StringTable.GetString("DOCUMENT_HAS_NO_ELECTRONIC_FILE_PARAN");
            // With no extended right, EntryId stays 0, EdocSize stays null and EdocPath keeps the
            // placeholder text set just above.
            if (CanSeeExtendedProperties)
            {
                EntryId = version.EntryId;
                if (IsEdoc)
                {
                    EdocSize = Utils.ConvertBytesToString(docStats.ElecDocumentSize);
                    EdocPath = docStats.ElecDocumentPath;
                }
            }
        }
    }
}
