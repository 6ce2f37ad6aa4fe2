/*
 * Serializable bag of public fields describing one document-viewer session: the repository and
 * login data, the opened entry with its page list, data preloaded per page or template, server
 * endpoints and feature switches. It has no behavior of its own; callers fill the fields and pass
 * the object on whole.
 */
using System.Collections.Generic;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// [Serializable] lets the runtime serialize every field, which succeeds only if each field's
    /// type is serializable too.
    /// </summary>
    [System.Serializable()]
    public class DocViewerContext
    {
        public string repository;
        public string repositoryDisplayName;
        public bool onPremisesMode;
        public string repositoryId;
        public Dictionary<string, LoginInfo> loginInfos;
        public BrowserLocaleInfo browserLocaleInfo;
        public Dictionary<string, object> openedEntry;
        public WAPageInfo2[] pageInfos;
        public Dictionary<string, string> preloadedTextById;
        public Dictionary<string, string> preloadedThumbnailsByPageId;
        public Dictionary<string, AnnotationInfo[]> preloadedAnnotationsByPageId;
        public Dictionary<string, MoreAnnotationInfo> preloadedAnnotationDefaults;
        public PartialMetadataInfo preloadedMetadata;
        public WATemplateInfo[] preloadedTemplateCollection;
        public Dictionary<string, AllTemplateInfo> preloadedTemplateDefinitions;
        /// <summary>
        /// Two levels of string keys lead to an array of field definitions.
        /// </summary>
        public Dictionary<string, Dictionary<string, FieldDefinition[]>> preloadedFieldDefinitions;
        public BpEntity[] preloadedBPEs;
        public LinkDefinition[] preloadedLinkDefinitions;
        public TagDefinition[] preloadedTagDefinitions;
        public EntryProperties preloadedEntryProperties;
        public ClassificationLevelDefinition[] preloadedClassificationLevels;
        /// <summary>
        /// Typed as object, so a value of any shape can be stored here; isStarred is typed the same
        /// way.
        /// </summary>
        public object recentStamps;
        public Contracts.WebAccess.WABusinessProcess[] startableProcesses;
        public int imageTileSize;
        public int debugLevel;
        public WXIntegrationInfo WX;
        public bool dccEnabled;
        public bool bpmEnabled;
        public string bpmServer;
        public string bpmId;
        public bool volumeChecksumed;
        public string mobileServer;
        public string auditTrailServer;
        public string acsServer;
        public object isStarred;
        public Dictionary<string, string> domainList;
        public string performanceInfo;
        public string hostInfo;
        public bool allowManagementPage;
        public BusinessIntelligenceInfo businessIntelligenceInfo;
        public string cdnHostPath;
        public string navBarPath;
        public string navBarVersion;
        public bool officeOnlineEnabled;
        public string[] RwsAvailableHandlers;
    }
}
