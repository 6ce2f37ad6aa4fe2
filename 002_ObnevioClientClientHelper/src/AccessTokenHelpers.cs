/*
 * Builds a readable summary of an access token, either for the current session or for a given
 * trustee SID. It collects secure tags, group accounts, localized feature-right and privilege
 * names, watermarks and audit-mask lines into an AccessTokenInfo. GetAccessToken picks the data
 * source and passes the flag masks to GetPrivileges and GetAuditMask. Those two test each flag
 * against static lookup tables that the static constructor fills once, and turn each match into
 * localized text through StringTable. GetGroups filters the token's group SIDs against the set of
 * Windows account SIDs gathered first. TagDefinition copies tag data from either of two tag
 * shapes.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Principal;

namespace Obnevio.Client.ClientHelper
{
    /// <summary>
    /// Result container whose lists all start empty rather than null, so callers can add to or
    /// enumerate any of them without checks. The string lists hold localized display text, except
    /// Watermarks, which holds the strings as the session or effective token returns them.
    /// GetAccessToken may replace the Watermarks list outright.
    /// </summary>
    public class AccessTokenInfo
    {
        public List<TagDefinition> Tags;
        public List<AccountReference> Groups;
        public List<string> FeatureRights;
        public List<string> Privileges;
        public List<string> Watermarks;
        public List<string> AuditMask;
        public AccessTokenInfo()
        {
            Tags = new List<TagDefinition>();
            Groups = new List<AccountReference>();
            FeatureRights = new List<string>();
            Privileges = new List<string>();
            Watermarks = new List<string>();
            AuditMask = new List<string>();
        }
    }
    /// <summary>
    /// Static helpers. The lookup dictionaries below are shared by all calls and are only read
    /// after the static constructor fills them.
    /// </summary>
    public class AccessTokenHelpers
    {
        #region Dictionaries for feature rights, privileges, etc.
        /// <summary>
        /// DisplayName is a StringTable key, not final text. GetPrivileges resolves it when it
        /// builds the report strings.
        /// </summary>
        public class FeatureRightDef
        {
            public string DisplayName;
            public string Abbreviation;
            public FeatureRightDef(string _DisplayName, string _Abbreviation)
            {
                DisplayName = _DisplayName;
                Abbreviation = _Abbreviation;
            }
        }
        /// <summary>
        /// Same shape as FeatureRightDef, keyed by privilege flags instead of feature-right flags.
        /// </summary>
        public class PrivilegeDef
        {
            public string DisplayName;
            public string Abbreviation;
            public PrivilegeDef(string _DisplayName, string _Abbreviation)
            {
                DisplayName = _DisplayName;
                Abbreviation = _Abbreviation;            }
        }
        /// <summary>
        /// Holds only a StringTable key. The success and failure wording is added separately by
        /// GetAuditMask.
        /// </summary>
        public class AuditEventClassDef
        {
            public string DisplayName;
            public AuditEventClassDef(string _DisplayName)
            {
                DisplayName = _DisplayName;
            }
        }
        /// <summary>
        /// Each dictionary maps one flag of a flags enum to its definition. The keys also serve as
        /// the list of flags that GetPrivileges and GetAuditMask test, so a flag absent here never
        /// appears in a report.
        /// </summary>
        private static Dictionary<FeatureRights, FeatureRightDef> featureRightDefs;
        private static Dictionary<Privileges, PrivilegeDef> privilegeDefs;
        private static Dictionary<AuditClasses, AuditEventClassDef> classDefs;

        /// <summary>
        /// Returns at once when the table already exists, so repeated calls keep the first table
        /// instead of rebuilding it.
        /// </summary>
        private static void initFeatureRightDefs()
        {
            if (featureRightDefs != null)
            {
                return;
            }
            featureRightDefs = new Dictionary<FeatureRights, FeatureRightDef>();
            // Indexer assignment is used rather than Add, so a repeated key overwrites the earlier
            // definition instead of throwing.
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Move]
                 = new FeatureRightDef("FEATURE_RIGHT_MOVE_DESC", "Mov");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Delete]
                 = new FeatureRightDef("FEATURE_RIGHT_DELETE_DESC", "Del");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Scan]
                 = new FeatureRightDef("FEATURE_RIGHT_SCAN_DESC", "Scn");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Import]
                 = new FeatureRightDef("FEATURE_RIGHT_IMPORT_DESC", "Imp");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Search]
                 = new FeatureRightDef("FEATURE_RIGHT_SEARCH_DESC", "Sch");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Print]
                 = new FeatureRightDef("FEATURE_RIGHT_PRINT_DESC", "Prt");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Export]
                 = new FeatureRightDef("FEATURE_RIGHT_EXPORT_DESC", "Exp");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Edit]
                 = new FeatureRightDef("FEATURE_RIGHT_EDIT_DESC", "Edt");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Process]
                 = new FeatureRightDef("FEATURE_RIGHT_PROCESS_DESC", "Pro");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.EditProperties]
                 = new FeatureRightDef("FEATURE_RIGHT_PROPERTIES_DESC", "Prp");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Migrate]
                 = new FeatureRightDef("FEATURE_RIGHT_MIGRATE_DESC", "Mig");
            featureRightDefs[Obnevio.RepositoryAccess.FeatureRights.Watermark]
               = new FeatureRightDef("FEATURE_RIGHT_WATERMARK_DESC", "Wtr");
        }

        /// <summary>
        /// Same guarded one-time fill as initFeatureRightDefs, here for the privilege flags and
        /// their three-letter abbreviations.
        /// </summary>
        private static void initPrivilegeDefs()
        {
            if (privilegeDefs != null)
            {
                return;
            }
            privilegeDefs = new Dictionary<Privileges, PrivilegeDef>();
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.EntryAccess]
                 = new PrivilegeDef("PRIV_ENTRY_ACCESS_DESC", "Ent");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.RecordsManagement]
                 = new PrivilegeDef("PRIV_RECORDS_MANAGEMENT_DESC", "Rcd");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.AuditAdmin]
                 = new PrivilegeDef("PRIV_CONFIG_AUDIT_DESC", "Adt");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.TrusteeAdmin]
                 = new PrivilegeDef("PRIV_TRUSTEE_DESC", "Tst");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.VolumeAdmin]
                 = new PrivilegeDef("PRIV_VOLUME_DESC", "Vol");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.MetadataAdmin]
                 = new PrivilegeDef("PRIV_METADATA_DESC", "Met");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.TemplateFieldAdmin]
                 = new PrivilegeDef("PRIV_CREATE_FIELD_DESC", "Tcr");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.StampAdmin]
                 = new PrivilegeDef("PRIV_STAMP_DESC", "Stp");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.TagAdmin]
                 = new PrivilegeDef("PRIV_TAG_DESC", "Tag");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.LinkAdmin]
                 = new PrivilegeDef("PRIV_LINK_DESC", "Lnk");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.SetPrivileges]
                 = new PrivilegeDef("PRIV_SET_PRIVILEGE_DESC", "SPv");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.ConnectionAdmin]
                 = new PrivilegeDef("PRIV_CONNECTION_DESC", "Cnn");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.ConfigurationAdmin]
                 = new PrivilegeDef("PRIV_CONFIGURE_DESC", "Cnf");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.PurgeDeletedEntries]
                 = new PrivilegeDef("PRIV_PURGE_DESC", "Bin");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.SearchConfiguration]
                 = new PrivilegeDef("PRIV_CONFIG_SEARCH_DESC", "SCg");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.ActivityLog]
                 = new PrivilegeDef("PRIV_ACTIVITY_LOG_DESC", "Log");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.BypassFFE]
                 = new PrivilegeDef("PRIV_BYPASS_FFE_DESC", "BFt");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.BypassBrowse]
                 = new PrivilegeDef("PRIV_BYPASS_BROWSE_DESC", "BBw");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.ManageFFE]
                 = new PrivilegeDef("PRIV_MANAGE_FFE_DESC", "FEx");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.ExternalData]
                 = new PrivilegeDef("PRIV_EXTERNAL_TABLE_DESC", "MEx");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.RetrieveAudit]
                 = new PrivilegeDef("PRIV_RETRIEVE_AUDIT_DESC", "RAd");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.CertificateAdmin]
                 = new PrivilegeDef("PRIV_CERTIFICATE_DESC", "Mct");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.EntryVersionComment]
                 = new PrivilegeDef("PRIV_VERSION_COMMENT_DESC", "Evc");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.ClearEntryVersionHistory]
                 = new PrivilegeDef("PRIV_DELETE_VERSION_DESC", "Ddv");
            privilegeDefs[Obnevio.RepositoryAccess.Privileges.ClassificationLevel]
                 = new PrivilegeDef("PRIV_CLASSIFICATION_LEVEL_DESC", "Css");
        }

        /// <summary>
        /// Same guarded one-time fill, for the audit classes that GetAuditMask walks when
        /// formatting the success and failure masks.
        /// </summary>
        private static void initAuditClassDefs()
        {
            if (classDefs != null)
            {
                return;
            }
            classDefs = new Dictionary<AuditClasses, AuditEventClassDef>();
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Account]
                 = new AuditEventClassDef("AUDIT_ACCOUNT_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Annotation]
                 = new AuditEventClassDef("AUDIT_ANNOTATION_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.AuditConfiguration]
                 = new AuditEventClassDef("AUDIT_AUDIT_CONFIGURATION_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.CustomClient]
                 = new AuditEventClassDef("AUDIT_CUSTOM_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Entry]
                 = new AuditEventClassDef("AUDIT_ENTRY_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.EntryListing]
                 = new AuditEventClassDef("AUDIT_ENTRY_LISTING_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.ExportEntry]
                 = new AuditEventClassDef("AUDIT_EXPORT_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Metadata]
                 = new AuditEventClassDef("AUDIT_METADATA_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Page]
                 = new AuditEventClassDef("AUDIT_PAGE_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Privileged]
                 = new AuditEventClassDef("AUDIT_PRIVILEGED_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.RecordsManagement]
                 = new AuditEventClassDef("AUDIT_RECORDS_MANAGEMENT_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Rma]
                 = new AuditEventClassDef("AUDIT_FILE_PLAN_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Search]
                 = new AuditEventClassDef("AUDIT_SEARCH_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Session]
                 = new AuditEventClassDef("AUDIT_SESSION_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.ViewContentItem]
                 = new AuditEventClassDef("AUDIT_VIEW_CONTENT_DESC");
            classDefs[Obnevio.RepositoryAccess.AuditClasses.Volume]
                 = new AuditEventClassDef("AUDIT_VOLUME_DESC");
        }

        #endregion
        #region Constructors
        /// <summary>
        /// The runtime runs this once, before the class is first used, so the tables exist before
        /// any helper reads them. The null guards make any extra init call harmless.
        /// </summary>
        static AccessTokenHelpers()
        {
            initFeatureRightDefs();
            initPrivilegeDefs();
            initAuditClassDefs();
        }
        #endregion
        /// <summary>
        /// A null trusteeSid describes the session's own token; any other SID fetches that
        /// trustee's effective token. In both cases the Windows account SIDs are gathered first,
        /// because GetGroups needs them to decide which group SIDs to keep.
        /// </summary>
        public static AccessTokenInfo GetAccessToken(Session session, SecurityIdentifier trusteeSid)
        {
            AccessTokenInfo tokenInfo = new AccessTokenInfo();
            HashSet<SecurityIdentifier> windowsAccounts = new HashSet<SecurityIdentifier>();
            // The query only projects each trustee unchanged. Its SIDs go into a hash set so
            // GetGroups can test membership in constant time.
            var result = from accounts in Trustee.EnumAllWindowsAccounts(session, 0, -1)
                         select accounts;

            foreach (var trustee in result)
            {
                windowsAccounts.Add(trustee.Sid);
            }

            if (trusteeSid == null)
            {
                // Only secure tags are kept; the session's other authorized tags are dropped.
                var tags = from tag in session.EnumAuthorizedTags()
                           where tag.IsSecure
                           select tag;

                foreach (var tag in tags)
                {
                    tokenInfo.Tags.Add(new TagDefinition(tag));
                }

                // This branch feeds the session's own group identities, feature rights, privileges
                // and audit masks straight into the shared helpers.
                GetGroups(session.GetGroupIdentities(), windowsAccounts, tokenInfo, session);
                GetPrivileges(session.FeatureRights, session.Privileges, tokenInfo);
                foreach (var watermark in session.GetWatermarks())
                {
                    tokenInfo.Watermarks.Add(watermark);
                }
                GetAuditMask(tokenInfo, session.SuccessAuditMask, session.FailureAuditMask);
            }
            else
            {
                // This branch mirrors the session branch but reads every part from one
                // EffectiveAccessTokenInfo object.
                EffectiveAccessTokenInfo tokenEffective = Trustee.GetEffectiveAccessTokenInfo(trusteeSid, session);

                foreach (AssignedTag tag in tokenEffective.Tags)
                {
                    if (tag.IsSecure)
                    {
                        tokenInfo.Tags.Add(new TagDefinition(tag));
                    }
                }

                GetGroups(tokenEffective.Groups, windowsAccounts, tokenInfo, session);
                GetPrivileges(tokenEffective.FeatureRights, tokenEffective.Privileges, tokenInfo);
                // The effective token's list object is assigned here, whereas the session branch
                // appends watermarks one by one into the list created by the constructor.
                tokenInfo.Watermarks = tokenEffective.Watermarks;
                GetAuditMask(
                    tokenInfo,
                    tokenEffective.SuccessAuditMasks,
                    tokenEffective.FailureAuditMasks);
            }
            return tokenInfo;
        }
        /// <summary>
        /// Adds one line for each audit class whose bits are all present in the success mask, the
        /// failure mask or both; (mask &amp; c) == c needs every bit of c. For example, if success
        /// contains Entry and failure does not, the line pairs the localized Entry name with only
        /// the success label. If both contain it, the labels are joined as success, failure.
        /// </summary>
        private static void GetAuditMask(AccessTokenInfo token, AuditClasses success, AuditClasses failure)
        {
            foreach (var auditClass in classDefs.Keys)
            {
                var tmpList = new List<string>();
                if ((success & auditClass) == auditClass)
                {
                    tmpList.Add(StringTable.GetString("AUDIT_SUCCESS_DESC"));
                }
                if ((failure & auditClass) == auditClass)
                {
                    tmpList.Add(StringTable.GetString("AUDIT_FAILURE_DESC"));
                }
                if (tmpList.Count > 0)
                {
                    string successFailureVals = string.Join(", ", tmpList.ToArray());
                    // The format string receives the localized class name as argument 0 and the
                    // joined labels as argument 1.
                    token.AuditMask.Add(string.Format(StringTable.GetString("AUDIT_MASK_FORMATTER"), StringTable.GetString(classDefs[auditClass].DisplayName), successFailureVals));
                }
            }
        }
        /// <summary>
        /// Resolves each SID to an AccountReference. Every SID that is not a group, such as a user,
        /// is kept. A group SID is kept only when it also appears in winAccts, so groups missing
        /// from that set are left out of the report.
        /// </summary>
        private static void GetGroups(IEnumerable<SecurityIdentifier> tokenGroups, HashSet<SecurityIdentifier> winAccts, AccessTokenInfo token, Session session)
        {
            foreach (SecurityIdentifier sid in tokenGroups)
            {

                var groupNameInfo = new AccountReference(sid, session);

                if (groupNameInfo.TrusteeType != TrusteeType.Group)
                {
                    token.Groups.Add(groupNameInfo);
                }
                else if (winAccts.Contains(sid))
                {
                    token.Groups.Add(groupNameInfo);
                }

            }
        }
        /// <summary>
        /// Tests each known flag against the given mask and appends the localized name of every
        /// flag that is fully present. For example, if frs has the Scan and Print bits set,
        /// FeatureRights receives the text for FEATURE_RIGHT_SCAN_DESC and
        /// FEATURE_RIGHT_PRINT_DESC. Mask bits with no entry in the tables are ignored.
        /// </summary>
        private static void GetPrivileges(FeatureRights frs, Privileges privs, AccessTokenInfo token)
        {
            foreach (FeatureRights fr in featureRightDefs.Keys)
            {
                if ((frs & fr) == fr)
                {
                    token.FeatureRights.Add(StringTable.GetString(featureRightDefs[fr].DisplayName));
                }
            }
            foreach (Privileges priv in privilegeDefs.Keys)
            {
                if ((privs & priv) == priv)
                {
                    token.Privileges.Add(StringTable.GetString(privilegeDefs[priv].DisplayName));
                }
            }
        }
    }
    /// <summary>
    /// Flat copy of tag data in public fields. The parameterless constructor leaves every field at
    /// its default.
    /// </summary>
    public class TagDefinition
    {
        public int id;
        public string name;
        public string description;
        public bool isSecure;
        public string watermark;
        public TagDefinition() { }
        /// <summary>
        /// Copies all five fields from a TagInfo, including its description and watermark text.
        /// </summary>
        public TagDefinition(TagInfo tag)
        {
            this.id = tag.Id;
            this.name = tag.Name;
            this.description = tag.Description;
            this.isSecure = tag.IsSecure;
            this.watermark = tag.WatermarkText;
        }

        /// <summary>
        /// An AssignedTag supplies only the id, name and secure flag, so description and watermark
        /// stay null.
        /// </summary>
        public TagDefinition(AssignedTag tag)
        {
            this.id = tag.TagId;
            this.name = tag.TagName;
            this.isSecure = tag.IsSecure;
        }
    }
}
