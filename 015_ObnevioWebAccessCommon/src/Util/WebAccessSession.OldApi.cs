using System.Collections.Generic;
using System.Threading;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Imaging;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// What the files on the older repository API (LFSO91Lib) keep per web app session: the
    /// signed-in user's trustee, the attribute sections read for the user and for Everyone, the
    /// counts of audit reasons, the entries opened by repository name, and the column profiles.
    /// </summary>
    public partial class WebAccessSession
    {
        public const string EveryoneSID = "S-1-1-0";

        private readonly object m_trusteeAttributesLock = new object();
        private readonly object m_everyoneAttributesLock = new object();
        private readonly Dictionary<string, LFTrusteeAttributes> m_currentUserAttributeMap = new Dictionary<string, LFTrusteeAttributes>();
        private readonly Dictionary<string, LFTrusteeAttributes> m_everyoneUserAttributeMap = new Dictionary<string, LFTrusteeAttributes>();
        private readonly ReaderWriterLockSlim m_auditCountLock = new ReaderWriterLockSlim();
        private LFOpenEntries m_openEntries;
        private WACachedImage m_cachedDocviewImage;

        /// <summary>Guards CurrentUserAttributeMap.</summary>
        public object TrusteeAttributesLock
        {
            get { return m_trusteeAttributesLock; }
        }

        /// <summary>Guards EveryoneUserAttributeMap.</summary>
        public object EveryoneAttributesLock
        {
            get { return m_everyoneAttributesLock; }
        }

        /// <summary>The signed-in user's attribute sections read so far, by upper-case section name ("SETTINGS" for "[SETTINGS]…").</summary>
        public Dictionary<string, LFTrusteeAttributes> CurrentUserAttributeMap
        {
            get { return m_currentUserAttributeMap; }
        }

        /// <summary>Everyone's attribute sections read so far, by upper-case section name.</summary>
        public Dictionary<string, LFTrusteeAttributes> EveryoneUserAttributeMap
        {
            get { return m_everyoneUserAttributeMap; }
        }

        /// <summary>The SID of the user signed in to the session's repository; set at sign-in.</summary>
        public string CurrentTrusteeSID { get; set; }

        /// <summary>Forgets the attribute sections read so far, so the next read gets them from the repository.</summary>
        public void ClearTrusteeAttributeSessionCache()
        {
            lock (m_trusteeAttributesLock)
            {
                m_currentUserAttributeMap.Clear();
            }
            lock (m_everyoneAttributesLock)
            {
                m_everyoneUserAttributeMap.Clear();
            }
        }

        /// <summary>The signed-in user as a trustee of the repository.</summary>
        public ILFSecurableTrustee CurrentTrustee(LFDatabase db)
        {
            string sid = CurrentTrusteeSID;
            return string.IsNullOrEmpty(sid) ? db.CurrentConnection.Trustee : db.GetTrusteeBySID(sid);
        }

        /// <summary>Everyone as a trustee of the repository.</summary>
        public ILFSecurableTrustee EveryoneTrustee(LFDatabase db)
        {
            return db.GetTrusteeBySID(EveryoneSID);
        }

        /// <summary>Guards the audit reason counts.</summary>
        public ReaderWriterLockSlim AuditCountLock
        {
            get { return m_auditCountLock; }
        }

        /// <summary>How many audit reasons the repository offers for each kind of deletion; null until counted.</summary>
        public int? DeleteEdocAuditCount { get; set; }
        public int? DeleteEntryAuditCount { get; set; }
        public int? DeleteVersionsAuditCount { get; set; }
        public int? DeletePagesAuditCount { get; set; }

        /// <summary>The entries this session opened through the older API, by repository name.</summary>
        public LFOpenEntries OpenEntries
        {
            get { return m_openEntries ?? (m_openEntries = new LFOpenEntries(this)); }
        }

        /// <summary>The pages of a document of a signed-in repository (version 0: the current pages).</summary>
        public LFDocumentPages GetPages(string repositoryName, int documentId, int version)
        {
            LFDocument doc = (LFDocument)OpenEntries.GetEntry(repositoryName, documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            return version == 0 ? doc.Pages : doc.VersionControlInfo.VersionHistory.get_VersionByNumber(version).Pages;
        }

        /// <summary>Whether a template field of the repository holds numbers (integer, decimal or time span), so its column sorts as numbers.</summary>
        public bool IsFieldNumeric(LFDatabase db, string fieldName)
        {
            Field_Type type = db.GetTemplateFieldByName(fieldName).Type;
            return type == Field_Type.FieldType_Int || type == Field_Type.FieldType_Real || type == Field_Type.FieldType_Timespan;
        }

        /// <summary>The page image last shown in the document viewer, so a rotation needs no new request.</summary>
        public WACachedImage CachedDocviewImage
        {
            get { return m_cachedDocviewImage ?? (m_cachedDocviewImage = new WACachedImage()); }
        }

        /// <summary>The user's column profiles, kept in the attribute "[XmlColumnProfiles]Data" of the signed-in repository.</summary>
        public XmlAllColumnProfiles ColumnProfiles
        {
            get
            {
                if (m_columnProfiles != null)
                {
                    return m_columnProfiles;
                }
                string xml = ConnectionManager.GetLoggedInUserSettings().GetAttribute(ColumnProfilesAttribute);
                return string.IsNullOrEmpty(xml) ? new XmlAllColumnProfiles() : XmlAllColumnProfiles.FromUserAttributeString(xml);
            }
            set { m_columnProfiles = value; }
        }

        private const string ColumnProfilesAttribute = "[XmlColumnProfiles]Data";
        private XmlAllColumnProfiles m_columnProfiles;

        /// <summary>Writes the column profiles set on ColumnProfiles to the repository.</summary>
        public void UpdateColumnProfiles()
        {
            if (m_columnProfiles == null)
            {
                return;
            }
            UserSettings.UserSettings settings = ConnectionManager.GetLoggedInUserSettings();
            settings.SetXmlAttribute(ColumnProfilesAttribute, m_columnProfiles.ToUserAttributeString());
            settings.Update();
            m_columnProfiles = null;
        }
    }
}
