/*
 * Holds the per-session state and the flat data shapes used by the office integration web service.
 * A document manager caches DocumentInfo objects under a key of upper-cased repository name plus
 * entry id. It loads misses from the database, unlocks entries it replaces or clears, and writes
 * itself to session-scoped web storage on Save or Dispose. A static manager keeps one cache of
 * form logic rules per session id, building each template's rules once. OPEntryListing runs a
 * repository search and turns each result row into a record with path, template data, flag bits
 * and the column values the caller asked for, while the volume, audit reason and classification
 * types project repository objects into plain lists.
 */
using Brettle.Web.NeatUpload;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using TemplateInfo = Obnevio.RepositoryAccess.TemplateInfo;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.WebStorage;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;

namespace Obnevio.WebAccess.App_Services
{
  public partial class OfficeIntegrationService : System.Web.Services.WebService
  {
    /// <summary>
    /// The Serializable attribute lets Save write the whole manager, cache included, into session
    /// web storage, and lets GetDocumentManager read it back on a later request.
    /// </summary>
    [Serializable]
    public class OfficeIntegrationDocumentManager : IDisposable
    {
      /// <summary>
      /// Save uses this repository only to reach its web storage; when it is null, Save does
      /// nothing.
      /// </summary>
      internal WARepository m_repo;
      /// <summary>
      /// Keys come from GetDocIdentifier, for example repository "Main" and id 42 give "MAIN42".
      /// Values are the cached documents, and a stored value may be null if the database load
      /// returned null.
      /// </summary>
      private Dictionary<string, DocumentInfo> m_caches = new Dictionary<string, DocumentInfo>();

      internal OfficeIntegrationDocumentManager(WARepository repo) => this.m_repo = repo;

      public void Save()
      {
        if (this.m_repo == null)
          return;
        // Uses the same storage name, technology and Session type that GetDocumentManager reads,
        // so the next request in this session gets this state back. Changes are written only when
        // Save or Dispose runs.
        this.m_repo.WebStorage.GetStorage<OfficeIntegrationService.OfficeIntegrationDocumentManager>("OfficeIntegrationDocumentManager", WebStorageTech.Default, WebStorageType.Session).Write(this);
      }

      /// <summary>
      /// Disposing saves instead of releasing anything, so a using block around a manager persists
      /// its cache at the end.
      /// </summary>
      public void Dispose() => this.Save();

      public static OfficeIntegrationService.OfficeIntegrationDocumentManager GetDocumentManager(
        string repositoryName)
      {
        // The repository is found through the connection manager bound to the current HTTP
        // session, so this must run inside a request that has session state.
        WARepository repositoryByName = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repositoryName, false);
        OfficeIntegrationService.OfficeIntegrationDocumentManager integrationDocumentManager = repositoryByName.WebStorage.GetStorage<OfficeIntegrationService.OfficeIntegrationDocumentManager>("OfficeIntegrationDocumentManager", WebStorageTech.Default, WebStorageType.Session).Read();
        // When nothing was stored yet, a new empty manager bound to the repository is returned; it
        // reaches storage only after Save.
        if (integrationDocumentManager == null)
          integrationDocumentManager = new OfficeIntegrationService.OfficeIntegrationDocumentManager(repositoryByName);
        return integrationDocumentManager;
      }

      /// <summary>
      /// Checks the cache only and never loads; a miss returns null. Repository case does not
      /// matter because the identifier is upper-cased.
      /// </summary>
      public DocumentInfo GetDocument(string repository, int id)
      {
        string docIdentifier = this.GetDocIdentifier(repository, id);
        DocumentInfo documentInfo = null;
        return this.m_caches.TryGetValue(docIdentifier, out documentInfo) ? documentInfo : null;
      }

      public int Count => this.m_caches.Count;

      /// <summary>
      /// An existing entry under the same key is unlocked before it is overwritten, so replacing a
      /// cached document releases the lock held through the old one. Adding the same id twice
      /// therefore unlocks and then stores the new object.
      /// </summary>
      public void AddDocument(WARepository repo, DocumentInfo document)
      {
        string docIdentifier = this.GetDocIdentifier(repo.Name, document.Id);
        DocumentInfo entry = null;
        if (this.m_caches.TryGetValue(docIdentifier, out entry) && entry != null)
          this.Unlock(entry);
        string key = this.GetDocIdentifier(repo.Name, document.Id);
        this.m_caches[key] = document;
      }

      /// <summary>
      /// Unlike ClearDocument, this drops the entry without unlocking it; a missing key is ignored.
      /// </summary>
      public void RemoveDocument(string repository, int entryId)
      {
        string docIdentifier = this.GetDocIdentifier(repository, entryId);
        this.m_caches.Remove(docIdentifier);
      }

      /// <summary>
      /// Unlocks and then removes the entry. When the key is absent nothing happens, and a null
      /// cached value is removed without an unlock call.
      /// </summary>
      public void ClearDocument(string repository, int entryId)
      {
        string docIdentifier = this.GetDocIdentifier(repository, entryId);
        DocumentInfo entry = null;
        if (!this.m_caches.TryGetValue(docIdentifier, out entry))
          return;
        if (entry != null)
          this.Unlock(entry);
        this.m_caches.Remove(docIdentifier);
      }

      public void ClearDocument(string repository)
      {
        // GetDocumentIds returns a separate list, so removing entries inside this loop does not
        // change the dictionary being enumerated.
        foreach (int documentId in this.GetDocumentIds(repository))
          this.ClearDocument(repository, documentId);
      }

      /// <summary>
      /// Calls Unlock for every cached value but leaves the entries in the dictionary.
      /// </summary>
      public void ClearAll()
      {
        foreach (KeyValuePair<string, DocumentInfo> cached in this.m_caches)
          this.Unlock(cached.Value);
      }

      /// <summary>
      /// Finds ids by matching the repository name as a case-insensitive prefix of each key and
      /// parsing the rest. For repository "Main", the key "MAIN42" leaves "42", which gives 42.
      /// </summary>
      public List<int> GetDocumentIds(string repository)
      {
        List<int> documentIds = new List<int>();
        foreach (KeyValuePair<string, DocumentInfo> cached in this.m_caches)
        {
          if (cached.Key.StartsWith(repository, StringComparison.InvariantCultureIgnoreCase))
          {
            int result;
            int.TryParse(cached.Key.Substring(repository.Length), out result);
            // A remainder that does not parse gives 0 from TryParse, so it is skipped along with
            // any id of zero or below.
            if (result > 0)
              documentIds.Add(result);
          }
        }
        return documentIds;
      }

      private void Unlock(DocumentInfo entry) => EntryHelper.UnlockEntryHelper(entry);

      /// <summary>
      /// Name and id are joined with no separator, and the name is upper-cased so lookups ignore
      /// case: "Main" and 7 give "MAIN7".
      /// </summary>
      private string GetDocIdentifier(string repository, int entryId) => repository.ToUpperInvariant() + Convert.ToString(entryId);

      /// <summary>
      /// Cache first, then the database. A successful load is cached through AddDocument so later
      /// calls for the same id skip the database.
      /// </summary>
      public DocumentInfo GetDocument(WARepository repo, int entryId, bool throwException)
      {
        DocumentInfo document = this.GetDocument(repo.Name, entryId);
        if (document != null)
          return document;
        try
        {
          document = OfficeIntegrationService.GetDocFromDatabase(repo, entryId);
        }
        catch (Exception ex)
        {
          // When throwException is true the original exception is rethrown with its stack trace;
          // otherwise the failure is reported only as a null result and nothing is cached.
          if (throwException)
            throw;
          else
            return null;
        }
        this.AddDocument(repo, document);
        return document;
      }
    }

    public static partial class OfficeIntegrationManager
    {
      /// <summary>
      /// Static, so it is shared by all requests and sessions, which is why a concurrent dictionary
      /// is used. Each session id gets its own rule cache, kept until ClearCachedFormLogicRule
      /// removes it.
      /// </summary>
      private static ConcurrentDictionary<string, OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationFormLogicRuleCache> s_FormLogicRuleCache = new ConcurrentDictionary<string, OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationFormLogicRuleCache>();

      public static OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationTemplateFormLogicRule GetTemplateFormLogicRule(
        TemplateInfo template)
      {
        OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationFormLogicRuleCache logicRuleCache;
        // The cache is keyed by the current session id, so a request without session state cannot
        // use it.
        if (!OfficeIntegrationService.OfficeIntegrationManager.s_FormLogicRuleCache.TryGetValue(HttpContext.Current.Session.SessionID, out logicRuleCache))
        {
          logicRuleCache = new OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationFormLogicRuleCache();
          // The indexer assignment overwrites rather than failing if another request for the same
          // session stored a cache in the meantime.
          OfficeIntegrationService.OfficeIntegrationManager.s_FormLogicRuleCache[HttpContext.Current.Session.SessionID] = logicRuleCache;
        }
        return logicRuleCache.GetTemplateFormLogicRule(template);
      }

      public static void ClearCachedFormLogicRule() => OfficeIntegrationService.OfficeIntegrationManager.ClearCachedFormLogicRule(HttpContext.Current.Session);

      public static void ClearCachedFormLogicRule(HttpSessionState session)
      {
        OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationFormLogicRuleCache logicRuleCache;
        // A null session falls back to the current request's session. TryRemove does nothing when
        // the session has no cache.
        OfficeIntegrationService.OfficeIntegrationManager.s_FormLogicRuleCache.TryRemove((session ?? HttpContext.Current.Session).SessionID, out logicRuleCache);
      }

      /// <summary>
      /// Per-session map from template id to the rules built for that template. It uses a plain
      /// Dictionary inside the concurrent outer one.
      /// </summary>
      private class OfficeIntegrationFormLogicRuleCache
      {
        private Dictionary<int, OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationTemplateFormLogicRule> templateRulesMap = new Dictionary<int, OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationTemplateFormLogicRule>();

        public OfficeIntegrationManager.OfficeIntegrationTemplateFormLogicRule GetTemplateFormLogicRule(
          TemplateInfo template)
        {
          // Rules are built on the first request for a template id and reused after that, even if
          // the template's rules change, until the session's cache is cleared.
          if (!this.templateRulesMap.ContainsKey(template.Id))
          {
            // The direct cast requires every rule the template returns to be a FormLogicRuleInfo.
            FormLogicRuleInfo[] array = template.GetFormLogicRules().Select<IFormLogicRuleInfo, FormLogicRuleInfo>(r => (FormLogicRuleInfo) r).ToArray<FormLogicRuleInfo>();
            this.templateRulesMap[template.Id] = new OfficeIntegrationService.OfficeIntegrationManager.OfficeIntegrationTemplateFormLogicRule(array);
          }
          return this.templateRulesMap[template.Id];
        }
      }

      public partial class OfficeIntegrationTemplateFormLogicRule : IDictionary<int, FormLogicRuleInfo>, ICollection<KeyValuePair<int, FormLogicRuleInfo>>, IEnumerable<KeyValuePair<int, FormLogicRuleInfo>>, IEnumerable, IDisposable
      {
        /// <summary>
        /// The rules in the order the template returned them.
        /// </summary>
        private FormLogicRuleInfo[] templateRules;
        /// <summary>
        /// Maps each rule's FieldId to its rule, which allows one rule per field.
        /// </summary>
        private Dictionary<int, FormLogicRuleInfo> fieldRuleMap = new Dictionary<int, FormLogicRuleInfo>();
        /// <summary>
        /// Distinct parent field ids across all rules, in first-seen order.
        /// </summary>
        private List<int> parentFieldIds = new List<int>();

        /// <summary>
        /// Indexes the rules once at construction. Dictionary.Add throws ArgumentException if two
        /// rules share a FieldId, and Contains keeps parentFieldIds free of repeats: parents [3, 5]
        /// and [5, 9] give [3, 5, 9].
        /// </summary>
        public OfficeIntegrationTemplateFormLogicRule(FormLogicRuleInfo[] templateRules)
        {
          this.templateRules = templateRules;
          foreach (FormLogicRuleInfo templateRule in this.templateRules)
          {
            this.fieldRuleMap.Add(templateRule.FieldId, templateRule);
            foreach (int parentField in templateRule.ParentFields)
            {
              if (!this.parentFieldIds.Contains(parentField))
                this.parentFieldIds.Add(parentField);
            }
          }
        }
      }
    }

    public partial class OPEntryListing
    {
      /// <summary>
      /// One shared empty array used as the default Columns value, so a new listing never has null
      /// columns.
      /// </summary>
      private static OfficeIntegrationService.OPColumnValue[] NoColumnValue = new OfficeIntegrationService.OPColumnValue[0];
      /// <summary>
      /// Maps the short column codes a caller passes in CreateSearch to repository system columns.
      /// Codes missing from this table are neither requested from the search nor filled in the
      /// output.
      /// </summary>
      private static readonly Dictionary<string, SystemColumn> ColumnCodes = new Dictionary<string, SystemColumn>()
      {
        {
          "N",
          (SystemColumn) 38
        },
        {
          "U",
          (SystemColumn) 37
        },
        {
          "XR",
          (SystemColumn) 93
        },
        {
          "I",
          (SystemColumn) 1
        },
        {
          "Y",
          (SystemColumn) 39
        },
        {
          "P",
          (SystemColumn) 10
        },
        {
          "O",
          (SystemColumn) 28
        },
        {
          "D",
          (SystemColumn) 40
        },
        {
          "X",
          (SystemColumn) 13
        },
        {
          "M",
          (SystemColumn) 12
        },
        {
          "Z",
          (SystemColumn) 52
        },
        {
          "XS",
          (SystemColumn) 92
        },
        {
          "C",
          (SystemColumn) 8
        },
        {
          "L",
          (SystemColumn) 9
        },
        {
          "B",
          (SystemColumn) 53
        },
        {
          "XF",
          (SystemColumn) 88
        },
        {
          "V",
          (SystemColumn) 5
        },
        {
          "T",
          (SystemColumn) 4
        },
        {
          "S",
          (SystemColumn) 14
        },
        {
          "XW",
          (SystemColumn) 59
        },
        {
          "R",
          (SystemColumn) 82
        },
        {
          "H",
          (SystemColumn) 36
        },
        {
          "K",
          (SystemColumn) 48
        },
        {
          "G",
          (SystemColumn) 49
        },
        {
          "E",
          (SystemColumn) 31
        },
        {
          "Q",
          (SystemColumn) 6
        },
        {
          "RP",
          (SystemColumn) 65
        },
        {
          "RD",
          (SystemColumn) 78
        },
        {
          "RL",
          (SystemColumn) 66
        },
        {
          "RG",
          (SystemColumn) 83
        },
        {
          "RR",
          (SystemColumn) 72
        },
        {
          "RN",
          (SystemColumn) 73
        },
        {
          "RV",
          (SystemColumn) 77
        },
        {
          "RC",
          (SystemColumn) 76
        },
        {
          "RF",
          (SystemColumn) 74
        },
        {
          "RA",
          (SystemColumn) 80
        },
        {
          "RS",
          (SystemColumn) 67
        },
        {
          "RT",
          (SystemColumn) 68
        },
        {
          "XV",
          (SystemColumn) 94
        },
        {
          "XK",
          (SystemColumn) 112
        },
        {
          "XL",
          (SystemColumn) 98
        },
        {
          "XC",
          (SystemColumn) 100
        },
        {
          "XE",
          (SystemColumn) 102
        },
        {
          "DS",
          (SystemColumn) 103
        },
        {
          "HS",
          (SystemColumn) 110
        },
        {
          "HI",
          (SystemColumn) 107
        },
        {
          "HT",
          (SystemColumn) 106
        }
      };

      private OfficeIntegrationService.OPColumnValue[] colValues = OfficeIntegrationService.OPEntryListing.NoColumnValue;
      private string displayName = string.Empty;
      private string template = string.Empty;
      private string extension = string.Empty;
      private string volumeName = string.Empty;
      private OfficeIntegrationService.OPEntryFlags flags = OfficeIntegrationService.OPEntryFlags.None;
      /// <summary>
      /// The root path is the default until CreateSearch assigns the built path.
      /// </summary>
      private string path = "\\";

      /// <summary>
      /// Runs a search for the term and builds one listing per result row. The columns argument
      /// asks for extra values, which are returned per row in the same order as the codes.
      /// </summary>
      public static List<OfficeIntegrationService.OPEntryListing> CreateSearch(
        WARepository repo,
        string term,
        string[] columns)
      {
        // A null or empty term returns an empty list without starting a search.
        if (string.IsNullOrEmpty(term))
          return new List<OfficeIntegrationService.OPEntryListing>();
        List<OfficeIntegrationService.OPEntryListing> listings = new List<OfficeIntegrationService.OPEntryListing>();
        Obnevio.RepositoryAccess.Search search = new Obnevio.RepositoryAccess.Search(repo.Session);
        search.Command = term;
        search.BeginRun(true);
        SearchListingSettings listingSettings = new SearchListingSettings();
        // These columns are always requested because the row-building code below reads them
        // directly by the same values; the caller's columns are added after them.
        listingSettings.AddColumn((SystemColumn) 1);
        listingSettings.AddColumn((SystemColumn) 36);
        listingSettings.AddColumn((SystemColumn) 38);
        listingSettings.AddColumn((SystemColumn) 39);
        listingSettings.AddColumn((SystemColumn) 7);
        listingSettings.AddColumn((SystemColumn) 15);
        listingSettings.AddColumn((SystemColumn) 27);
        listingSettings.AddColumn((SystemColumn) 4);
        listingSettings.AddColumn((SystemColumn) 111);
        listingSettings.AddColumn((SystemColumn) 99);
        listingSettings.AddColumn((SystemColumn) 5);
        listingSettings.AddColumn((SystemColumn) 13);
        listingSettings.AddColumn((SystemColumn) 94);
        listingSettings.AddColumn((SystemColumn) 55);
        foreach (string column in columns)
        {
          if (OfficeIntegrationService.OPEntryListing.ColumnCodes.ContainsKey(column))
            listingSettings.AddColumn(OfficeIntegrationService.OPEntryListing.ColumnCodes[column]);
        }
        // At most 200 rows are fetched from the result.
        SearchResultListing resultListing = search.GetResultListing(listingSettings, 200);
        // Result rows are indexed from 1 up to and including RowCount.
        for (int index = 1; index <= resultListing.RowCount; ++index)
        {
          OfficeIntegrationService.OPEntryListing opEntryListing = new OfficeIntegrationService.OPEntryListing();
          opEntryListing.Id = (int) resultListing.GetDatum(index, (SystemColumn) 1);
          opEntryListing.DisplayName = resultListing.GetDatumAsString(index, (SystemColumn) 38);
          string parentPath = resultListing.GetDatumAsString(index, (SystemColumn) 36);
          // Avoids a doubled separator at the root: parent "\" with name "Report" gives "\Report",
          // while parent "\Docs" gives "\Docs\Report".
          opEntryListing.Path = parentPath == "\\" ? parentPath + opEntryListing.DisplayName : parentPath + "\\" + opEntryListing.DisplayName;
          EntryType rowType = (EntryType) resultListing.GetDatum(index, (SystemColumn) 39);
          EntryType entryType = rowType;
          // The flag bits read here are tested below to set the electronic document and record
          // folder flags.
          Entry_Flag entryFlags = (Entry_Flag) resultListing.GetDatum(index, (SystemColumn) 7);
          OfficeIntegrationService.OPEntryFlags opEntryFlags = OfficeIntegrationService.OPEntryFlags.None;
          if ((entryFlags & Entry_Flag.ENTRY_FLAG_EDOC) != 0)
            opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsElectDocument;
          if ((entryFlags & Entry_Flag.ENTRY_FLAG_RECFOLDER) != 0)
            opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsRecordFolder;
          // For a shortcut, the folder, record series and document flags describe the target's
          // type, read from another column, and IsShortcut is added. For any other row, the row's
          // own type is used.
          if (rowType == EntryType.Shortcut)
          {
            opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsShortcut;
            entryType = (EntryType) resultListing.GetDatum(index, (SystemColumn) 15);
            // A record series gets both IsFolder and IsRecordSeries.
            if (entryType == EntryType.Folder || entryType == EntryType.RecordSeries)
              opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsFolder;
            if (entryType == EntryType.RecordSeries)
              opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsRecordSeries;
            if (entryType == EntryType.Document)
              opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsDocument;
          }
          else
          {
            if (rowType == EntryType.Folder || rowType == EntryType.RecordSeries)
              opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsFolder;
            if (rowType == EntryType.RecordSeries)
              opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsRecordSeries;
            if (rowType == EntryType.Document)
              opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsDocument;
          }
          // Any non-empty value in this column marks the entry as checked out. IsCheckedOutByMe is
          // added when the session's user identity equals that string.
          string checkedOutBy = resultListing.GetDatumAsString(index, (SystemColumn) 55);
          if (!string.IsNullOrEmpty(checkedOutBy))
          {
            opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsCheckedOut;
            if (repo.SessionAdapter.UserIdentity.Equals((object) checkedOutBy))
              opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsCheckedOutByMe;
          }
          object isVersioned = resultListing.GetDatum(index, (SystemColumn) 94);
          // Only a boxed true sets IsVersioned; null or non-bool values leave it clear.
          if (isVersioned != null && isVersioned is bool && (bool) isVersioned)
            opEntryFlags |= OfficeIntegrationService.OPEntryFlags.IsVersioned;
          opEntryListing.Extension = resultListing.GetDatumAsString(index, (SystemColumn) 13);
          opEntryListing.Template = resultListing.GetDatumAsString(index, (SystemColumn) 4);
          object rawTemplateId = resultListing.GetDatum(index, (SystemColumn) 27);
          // TemplateId keeps its default when the column holds anything other than an int, such as
          // null.
          if (rawTemplateId != null && rawTemplateId is int)
            opEntryListing.TemplateId = (int) rawTemplateId;
          object rawTemplateColor = resultListing.GetDatum(index, (SystemColumn) 111);
          // The template color is stored as an int produced by ToAbgr.
          if (rawTemplateColor != null && rawTemplateColor is LfColor)
            opEntryListing.TemplateColor = ((LfColor) rawTemplateColor).ToAbgr();
          // The output array runs parallel to the requested codes. Unknown codes get
          // OPColumnValue.Default at their index, so positions stay aligned: ["N", "??"] gives a
          // filled value at 0 and the default at 1.
          OfficeIntegrationService.OPColumnValue[] opColumnValueArray = new OfficeIntegrationService.OPColumnValue[columns.Length];
          for (int columnIndex = 0; columnIndex < columns.Length; ++columnIndex)
          {
            string column = columns[columnIndex];
            if (OfficeIntegrationService.OPEntryListing.ColumnCodes.ContainsKey(column))
              opColumnValueArray[columnIndex] = new OfficeIntegrationService.OPColumnValue()
              {
                Code = column,
                RawValue = resultListing.GetDatum(index, OfficeIntegrationService.OPEntryListing.ColumnCodes[column]),
                StringValue = resultListing.GetDatumAsString(index, OfficeIntegrationService.OPEntryListing.ColumnCodes[column])
              };
            else
              opColumnValueArray[columnIndex] = OfficeIntegrationService.OPColumnValue.Default;
          }
          opEntryListing.Columns = opColumnValueArray;
          opEntryListing.Flags = opEntryFlags;
          listings.Add(opEntryListing);
        }
        return listings;
      }

      public int Id
      {
        get => this.id;
        set => this.id = value;
      }

      public string Path
      {
        get => this.path;
        set => this.path = value;
      }

      public string DisplayName
      {
        get => this.displayName;
        set => this.displayName = value;
      }

      public string Template
      {
        get => this.template;
        set => this.template = value;
      }

      public int TemplateId
      {
        get => this.templateId;
        set => this.templateId = value;
      }

      public int TemplateColor
      {
        get => this.templateColor;
        set => this.templateColor = value;
      }

      public string Extension
      {
        get => this.extension;
        set => this.extension = value;
      }

      public int ClassificationLevel
      {
        get => this.classificationLevel;
        set => this.classificationLevel = value;
      }

      public string VolumeName
      {
        get => this.volumeName;
        set => this.volumeName = value;
      }

      public OfficeIntegrationService.OPColumnValue[] Columns
      {
        get => this.colValues;
        set => this.colValues = value;
      }

      public OfficeIntegrationService.OPEntryFlags Flags
      {
        get => this.flags;
        set => this.flags = value;
      }
    }

    /// <summary>
    /// Plain projection of a repository volume for the client.
    /// </summary>
    public class OPVolume
    {
      private string name;
      private int id;
      /// <summary>
      /// Stays -1 unless CreateVolume copies a source volume id.
      /// </summary>
      private int sourceLogicalId = -1;

      public static List<OfficeIntegrationService.OPVolume> CreateVolumeCollection(
        WARepository repo)
      {
        // Builds one OPVolume for each volume the logical enumeration returns.
        return Volume.EnumAll(VolumeReaderOptions.Logical, repo.Session).Select<VolumeInfo, OfficeIntegrationService.OPVolume>(volume => OfficeIntegrationService.OPVolume.CreateVolume(volume, repo)).ToList<OfficeIntegrationService.OPVolume>();
      }

      public static OfficeIntegrationService.OPVolume CreateVolume(
        VolumeInfo volume,
        WARepository repo)
      {
        OfficeIntegrationService.OPVolume opVolume = new OfficeIntegrationService.OPVolume();
        opVolume.Id = volume.Id;
        opVolume.Name = volume.Name;
        // Copies SourceVolumeId only when the lowest bit of the volume type is clear; otherwise
        // SourceLogicId stays -1.
        if (((int) volume.VolumeType & 1) != 1)
          opVolume.SourceLogicId = volume.SourceVolumeId;
        return opVolume;
      }

      public static OfficeIntegrationService.OPVolume CreateVolume(
        string volumeName,
        WARepository repo)
      {
        OfficeIntegrationService.OPVolume opVolume = new OfficeIntegrationService.OPVolume();
        // A null or empty name returns a blank volume (Id 0, null Name, SourceLogicId -1) without
        // a repository call. Any other name is looked up with Volume.GetInfo and converted.
        return !string.IsNullOrEmpty(volumeName) ? OfficeIntegrationService.OPVolume.CreateVolume(Volume.GetInfo(volumeName, repo.Session), repo) : opVolume;
      }

      /// <summary>
      /// The constructors are private, so callers build instances through the static factories.
      /// </summary>
      private OPVolume()
      {
      }

      private OPVolume(int id, string name)
      {
        this.id = id;
        this.name = name;
      }

      public string Name
      {
        get => this.name;
        set => this.name = value;
      }

      public int Id
      {
        get => this.id;
        set => this.id = value;
      }

      public int SourceLogicId
      {
        get => this.sourceLogicalId;
        set => this.sourceLogicalId = value;
      }
    }

    /// <summary>
    /// Client-facing copy of an audit reason, with a Comment the caller can fill in.
    /// </summary>
    public class OPAuditReason
    {
      private string comment = string.Empty;
      private string reasonText = string.Empty;
      private int id;

      public int Id
      {
        get => this.id;
        set => this.id = value;
      }

      public string Comment
      {
        get => this.comment;
        set => this.comment = value;
      }

      public string ReasonText
      {
        get => this.reasonText;
        set => this.reasonText = value;
      }

      public static List<OfficeIntegrationService.OPAuditReason> CreateExportReasons(
        WARepository repo)
      {
        // Converts every reason the repository returns for this audit event type, in the same
        // order.
        return repo.GetAuditReasons((AuditEventType) 32).Select<AuditReason, OfficeIntegrationService.OPAuditReason>(r => OfficeIntegrationService.OPAuditReason.CreateAuditReason(r)).ToList<OfficeIntegrationService.OPAuditReason>();
      }

      /// <summary>
      /// Comment always starts empty, because an AuditReason supplies only an id and text here.
      /// </summary>
      public static OfficeIntegrationService.OPAuditReason CreateAuditReason(AuditReason reason) => new OfficeIntegrationService.OPAuditReason()
      {
        Id = reason.Id,
        ReasonText = reason.ReasonText,
        Comment = ""
      };
    }

    /// <summary>
    /// Client-facing pair of classification level number and name.
    /// </summary>
    public class OPClassificationLevel
    {
      private int level;
      private string name;

      public static List<OfficeIntegrationService.OPClassificationLevel> CreateClassificationCollection(
        WARepository repo)
      {
        // One entry per classification level the session can enumerate, in enumeration order.
        return ClassificationLevel.Enum(repo.Session).Select<ClassificationLevelInfo, OfficeIntegrationService.OPClassificationLevel>(level => OfficeIntegrationService.OPClassificationLevel.CreateClassification(level)).ToList<OfficeIntegrationService.OPClassificationLevel>();
      }

      public static OfficeIntegrationService.OPClassificationLevel CreateClassification(
        ClassificationLevelInfo level)
      {
        // A null level gives a blank instance with level 0 and a null name instead of throwing.
        return level == null ? new OfficeIntegrationService.OPClassificationLevel() : new OfficeIntegrationService.OPClassificationLevel(level.LevelNumber, level.Name);
      }

      private OPClassificationLevel()
      {
      }

      private OPClassificationLevel(int level, string name)
      {
        this.level = level;
        this.name = name;
      }

      public string Name
      {
        get => this.name;
        set => this.name = value;
      }

      public int Level
      {
        get => this.level;
        set => this.level = value;
      }
    }

    /// <summary>
    /// Carries an electronic file's bytes and extension with its text. The fields start as empty
    /// values, not null, and HasText starts true.
    /// </summary>
    public class OPElectFile
    {
      private string textData = string.Empty;
      private string efileExt = string.Empty;
      private byte[] efileData = new byte[0];
      private bool hasText = true;

      public string TextData
      {
        get => this.textData;
        set => this.textData = value;
      }

      public string ElectFileExt
      {
        get => this.efileExt;
        set => this.efileExt = value;
      }

      public byte[] ElectFileData
      {
        get => this.efileData;
        set => this.efileData = value;
      }

      public bool HasText
      {
        get => this.hasText;
        set => this.hasText = value;
      }
    }
  }
}
