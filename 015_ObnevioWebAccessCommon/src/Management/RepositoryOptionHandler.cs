/*
 * Maps repository-wide settings between the repository server and web-facing option objects, and
 * stores a few per-repository settings in DynamoDB tables. General options are read from a
 * RepositoryOptions snapshot, and stored sentinels such as 0 are turned into an enable flag plus a
 * value. Outlook import settings live as string attributes, keyed with a "[Settings]" prefix, on
 * the trustee of the well-known Everyone SID S-1-1-0. Each setter writes its changes and then
 * returns the matching Load result, so callers see the values as they now stand on the server. The
 * DynamoDB methods catch and log every exception and return an empty new object when something
 * fails.
 */
using Amazon.DynamoDBv2;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Web.Util;
using Web.Util.Cloud;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    using TemplateInfo = Obnevio.RepositoryAccess.TemplateInfo;
    using Repository = Obnevio.RepositoryAccess.Repository;
    /// <summary>
    /// class that implement IRepositoryOption
    /// </summary>
    internal class RepositoryOptionHandler: IRepositoryOption
    {
        #region Inner class
        /// <summary>
        /// Bit values packed into the integer stored under the MsgImp_OptionFlags key. Bits 0xf0
        /// hold the attachment mode, and 0x100 and 0x200 are independent flags, so 0x130 means
        /// "both" plus apply-fields.
        /// </summary>
        internal enum AttachOptions
        {

            /// <summary>
            /// Written for LeaveInEmailDocument. On read, any masked value other than FILE or BOTH
            /// maps back to LeaveInEmailDocument, including this one and 0.
            /// </summary>
            MSGOPT_ATCH_LEAVE = 0x10,

            MSGOPT_ATCH_FILE = 0x20,

            MSGOPT_ATCH_BOTH = 0x30,

            /// <summary>
            /// Isolates the attachment mode from the flag bits. It must cover 0x10 through 0x30 and
            /// exclude 0x100 and 0x200.
            /// </summary>
            MSGOPT_ATCH_MASK = 0xf0,

            MSGOPT_APPLYFIELDS = 0x100,

            MSGOPT_FILELIST = 0x200
        }
        #endregion

        /// <summary>
        /// A one-element group holding only NONE. NONE is the value that SetOutlookImport and
        /// SetFieldsProperty treat as "remove this field mapping".
        /// </summary>
        public static EmailProperty[] NoneTypeOptions = new EmailProperty[] { EmailProperty.NONE };

        /// <summary>
        /// EmailProperty choices grouped under the string name. Like the other groups, it starts
        /// with NONE.
        /// </summary>
        public static EmailProperty[] StringTypeOptions = new EmailProperty[]{
            EmailProperty.NONE,
            EmailProperty.SENDER,
            EmailProperty.SENDER_EMAIL,
            EmailProperty.QFA_RECIPIENTS,
            EmailProperty.RECIPIENT_EMIAL,
            EmailProperty.CCS,
            EmailProperty.CC_EMAILS,
            EmailProperty.BCCS,
            EmailProperty.BCC_EMAILS,
            EmailProperty.SUBJECT,
            EmailProperty.TIME_SENT,
            EmailProperty.TIME_RECEIVED,
            EmailProperty.PRIORITY,
            EmailProperty.CONVERSATION_ID,
            EmailProperty.MESSAGE_ID };

        /// <summary>
        /// EmailProperty choices grouped under the date name: NONE plus the two time values.
        /// </summary>
        public static EmailProperty[] DateTypeOptions = new EmailProperty[]{
            EmailProperty.NONE,
            EmailProperty.TIME_SENT,
            EmailProperty.TIME_RECEIVED};

        #region Member Variables
        /// <summary>
        /// Prefix on every attribute key this class reads or writes in the S-1-1-0 attribute
        /// collection, giving keys such as "[Settings]MsgImp_Template".
        /// </summary>
        internal const string PREFEXOUTLOOK = "[Settings]";

        internal const string DEFAULTTEMPLATE = "MsgImp_Template";

        internal const string DEFAULTBEHAVIOR = "MsgImp_OptionFlags";

        /// <summary>
        /// A field mapping key is this prefix plus a repository field name. Its value is the
        /// decimal integer of an EmailProperty.
        /// </summary>
        internal const string DEFAULTFIELD = "MsgImp_Field_";

        internal const string DEFAULTEMAILIMPORTFOLDER = "DefaultEmailImportFolder";
        /// <summary>
        /// Stored when no import folder is set. The %(ImporterUser) part is kept as literal text,
        /// and nothing here expands it.
        /// </summary>
        private const string DefaultEmailImportPath = "\\Imported Email\\%(ImporterUser)";

        /// <summary>
        /// Every server call in this class goes through this repository's Session, SessionAdapter,
        /// Server or Name.
        /// </summary>
        private WARepository m_repo;

        /// <summary>
        /// Read once per handler instance. Each DynamoDB method then passes it to
        /// RegionEndpoint.GetBySystemName.
        /// </summary>
        private string awsRegion = System.Configuration.ConfigurationManager.AppSettings["AWSRegion"];
        #endregion

        /// <summary>
        /// Only stores the repository; no options are read until a Load or Set method runs.
        /// </summary>
        internal RepositoryOptionHandler(WARepository repo)
        {
            m_repo = repo;
        }

        public bool HasConfigureSettingsPrivileges()
        {
            // This is the same privilege check whose result the Load methods copy into
            // HasPriConfigureSettings.
            return m_repo.SessionAdapter.HasAnyPrivileges(Privileges.ConfigureSettings);
        }

        /// <summary>
        /// Load the repository options
        /// </summary>
        /// <returns></returns>
        public WebRepositoryOption LoadRepositoryOptions()
        {
            WebRepositoryOption option = new WebRepositoryOption();
            option.HasPriConfigureSettings = m_repo.SessionAdapter.HasAnyPrivileges(Privileges.ConfigureSettings); 

            // One snapshot of the server options. Every value below is copied from it, apart from
            // the URL attribute and the feature check.
            RepositoryOptions repoOption = Repository.GetOptions(m_repo.Session);

            // A stored 0 means wiping is off. The UI then gets 1 as a placeholder count, so
            // turning overwrite on starts from a valid value. SetRepositoryOptionsGeneral reverses
            // this: stored 3 loads as OverWrite true with 3 passes, and OverWrite false saves 0.
            if(repoOption.NumberOfWipePasses == 0)
            {
                option.OverWrite = false;
                option.NumberOfWipePasses = 1;
            }
            else
            {
                option.OverWrite = true;
                option.NumberOfWipePasses = repoOption.NumberOfWipePasses;
            }

            option.ConflictNumberWidth = repoOption.ConflictNumberWidth;
            option.SaveStickyNoteHistory = repoOption.SaveStickyNoteHistory;
            option.SearchCollationRule = repoOption.SearchCollationRule;
            option.BackgroundThumbnailGenerator = repoOption.BackgroundThumbnailGenerator;

            option.DefaultEntryOwner = new AccessControlTrusee();
            // An empty stored SID falls back to S-1-3-0, the well-known Creator Owner SID, so a
            // parsable ID always reaches the lookup below.
            option.DefaultEntryOwner.ID = repoOption.DefaultEntryOwnerSid == "" ? "S-1-3-0" : repoOption.DefaultEntryOwnerSid;
            try
            {
                // The SecurityIdentifier constructor throws on a malformed SID string, and the
                // name and type lookups through m_repo can also fail. Either way the catch shows
                // the raw ID as the name with an Unknown type, so loading still succeeds.
                SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(option.DefaultEntryOwner.ID);
                option.DefaultEntryOwner.Name = sid.GetRealName(m_repo);
                option.DefaultEntryOwner.Type = sid.GetTrusteeType(m_repo);
            }
            catch 
            {
                option.DefaultEntryOwner.Name = option.DefaultEntryOwner.ID;
                option.DefaultEntryOwner.Type = WebTrusteeType.Unknown;
            }

            // Same 0-sentinel pattern as the wipe passes: 0 minutes means no idle logout, and 1
            // minute is shown as a placeholder.
            if (repoOption.IdleLogoutMinutes ==0)
            {
                option.IdleDisconnect = false;
                option.NumberOfInactivityMinute = 1;
            }
            else
            {
                option.IdleDisconnect = true;
                option.NumberOfInactivityMinute = repoOption.IdleLogoutMinutes;
            }

            // last log in
            option.DisplayLastLogin = repoOption.DisplayLastLogin;
            // This is decided by the server's feature list, not by a privilege. Without the
            // records management feature, the five records fields below keep their
            // WebRepositoryOption defaults.
            option.HasManageRMPrivilege = m_repo.Server.Features.Contains(FEATURE.FEATURE_RECORDS_MANAGEMENT);

            // Record Management Options
            if (option.HasManageRMPrivilege)
            {
                option.RequireUniqueSeriesCode             = repoOption.RequireUniqueSeriesCode;
                option.TransferOrAccessionToNARA           = repoOption.TransferOrAccessionToNARA;
                option.ForbidRecordInstructionsOutsideSeries = repoOption.RetentionOutsideRecordSeriesDisabled;
                option.AllowPageChangesInClosedRecords     = repoOption.AllowModifyPageMetadataWhenClosed;
                option.AllowFieldChangesOnClosedRecords    = repoOption.AllowModifyPropMetadataWhenClosed;
            }

            // Copied straight across. SetRepositoryOptionsGeneral copies it back the same way, so
            // a load-then-save round trip keeps the stored value.
            option.VersionTracking = repoOption.VersionTrackingDisabled;

            string alwaysRedactValue = string.Empty;
            // A missing key leaves the web value at its default. "1" or "true" in any case counts
            // as true. SetRepositoryOptionsGeneral writes bool.ToString(), which gives "True" or
            // "False", and that passes the case-insensitive check.
            if (repoOption.TryGetValue("AlwaysRedactForWebLink", out alwaysRedactValue))
            {
                option.AlwaysRedactForWebLink = alwaysRedactValue == "1" || alwaysRedactValue.Equals("true", StringComparison.OrdinalIgnoreCase);
            }

            string searchProcessorValue = string.Empty;
            // Parsed with the same "1" or case-insensitive "true" rule. A missing key leaves
            // SearchProcessor at its default.
            if (repoOption.TryGetValue("SearchProcessor", out searchProcessorValue))
            {
                option.SearchProcessor = searchProcessorValue == "1" || searchProcessorValue.Equals("true", StringComparison.OrdinalIgnoreCase);
            }

            // Recycle bin
            option.EnableRecycleBin = repoOption.UseRecycleBin;
            // Zero or negative retention means no age limit, and the UI is then shown 7 days.
            // Saving with HasAgeLimit false writes 0.
            option.HasAgeLimit = (repoOption.RecycleBinRetentionDays > 0);
            option.LimitDays = option.HasAgeLimit ? repoOption.RecycleBinRetentionDays : 7; // If not set for cleanup, then just guess 7 for default

            option.GlobalCount = repoOption.CounterTokenValue;

            // If there is no WebClientUrl registered, use an empty one
            TrusteeAttributeCollection attCollection1 = Trustee.GetAttributes(m_repo.GetAccountReference(new SecurityIdentifier("S-1-1-0")), m_repo.Session);
            // The URL is kept as a trustee attribute, not as a RepositoryOptions value. When the
            // key is missing, TryGetValue leaves the out field at its default, so it is reset to
            // "".
            if(!attCollection1.TryGetValue(RepositoryOptionHandler.PREFEXOUTLOOK+ "WebClientUrl", out option.WebClientUrl))
            {
                option.WebClientUrl = "";
            }

            // Audit data retention period
            try
            {
                // A missing or non-numeric value throws into the catch, which only logs and leaves
                // both audit fields at their defaults. For example, "-1" gives disabled with 90
                // days shown, and "30" gives enabled with 30 days.
                int retentionPeriod = int.Parse(repoOption["AuditDataRetentionPeriod"]);
                if (retentionPeriod <= 0)
                {
                    option.AuditDataEnableRetentionPeriod = false;
                    option.AuditDataRetentionDays= 90;
                }
                else
                {
                    option.AuditDataEnableRetentionPeriod = true;
                    option.AuditDataRetentionDays = retentionPeriod;
                }
            }
            catch (Exception ex) {
                Logger.LogInformationalException(ex);
            }

           
            // Set language
            option.Language = repoOption.Language;

            // Returns the populated option; no server state is changed by loading.
            return option;
        }

        /// <summary>
        /// Set repository's general options
        /// </summary>
        /// <param name="webOption"></param>
        /// <returns></returns>
        public WebRepositoryOption SetRepositoryOptionsGeneral(WebRepositoryOption webOption)
        {
            // Used only to skip writing AlwaysRedactForWebLink when running in cloud mode.
            bool isCloud = Obnevio.WebAccess.Common.Util.OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud;

            // A fresh read, so any option this method does not assign keeps its current server
            // value when Save runs at the end.
            RepositoryOptions repoOption = Repository.GetOptions(m_repo.Session);

            // The inverse of the load mapping: when overwrite is off, 0 passes are stored.
            repoOption.NumberOfWipePasses = webOption.OverWrite ? webOption.NumberOfWipePasses : 0;

            repoOption.ConflictNumberWidth = webOption.ConflictNumberWidth;
            repoOption.SaveStickyNoteHistory = webOption.SaveStickyNoteHistory;
            repoOption.BackgroundThumbnailGenerator = webOption.BackgroundThumbnailGenerator;

            repoOption.VersionTrackingDisabled = webOption.VersionTracking;

            // 0 disables idle logout, matching the sentinel that LoadRepositoryOptions decodes.
            repoOption.IdleLogoutMinutes = webOption.IdleDisconnect ? webOption.NumberOfInactivityMinute : 0;

            // last log in
            repoOption.DisplayLastLogin = webOption.DisplayLastLogin;

            // Record Management Options
            if (m_repo.SessionAdapter.HasAnyPrivileges(Privileges.ConfigureSettings))
            {
                repoOption.RequireUniqueSeriesCode          = webOption.RequireUniqueSeriesCode;
                repoOption.TransferOrAccessionToNARA        = webOption.TransferOrAccessionToNARA;
                repoOption.RetentionOutsideRecordSeriesDisabled = webOption.ForbidRecordInstructionsOutsideSeries;
                repoOption.AllowModifyPageMetadataWhenClosed = webOption.AllowPageChangesInClosedRecords;
                repoOption.AllowModifyPropMetadataWhenClosed = webOption.AllowFieldChangesOnClosedRecords;
            }

            // search collation
            repoOption.SearchCollationRule = webOption.SearchCollationRule;

            // default entry owner
            repoOption.DefaultEntryOwnerSid = webOption.DefaultEntryOwner.ID;

            // Enable automatic redaction for weblink
            if(!isCloud)
                RepositoryOptions.SetOption("AlwaysRedactForWebLink", webOption.AlwaysRedactForWebLink.ToString(), m_repo.Session);

            // Enable Recycle Bin Option
            repoOption.UseRecycleBin = webOption.EnableRecycleBin;

            // Selectively purge deleted data older than x days
            repoOption.RecycleBinRetentionDays = (webOption.HasAgeLimit ? webOption.LimitDays : 0); // Set to 0 to disable this option

            // Web client URL
            TrusteeAttributeCollection attCollection1 = Trustee.GetAttributes(
                                                            m_repo.GetAccountReference(new SecurityIdentifier("S-1-1-0")),
                                                            m_repo.Session);
            string oldUrl = "";
            // If the key is missing, oldUrl is forced back to "" so the comparison below treats
            // "no URL" and "" the same.
            if(!attCollection1.TryGetValue(RepositoryOptionHandler.PREFEXOUTLOOK+ "WebClientUrl", out oldUrl))
            {
                oldUrl = "";
            }
            // The URL is checked only when it changes. An unchanged URL passes even if it has no
            // http or https prefix, but changing it to "" throws, because "" has neither prefix.
            if (webOption.WebClientUrl != oldUrl)
            {
                if (!webOption.WebClientUrl.StartsWith("http://") && !webOption.WebClientUrl.StartsWith("https://"))
                {
                    // Thrown before repoOption.Save, so none of the RepositoryOptions changes
                    // above are saved.
                    throw new Exception(StringTable.GetString("ERROR_INVALID_WEB_CLIENT_URL"));
                }
                else
                {
                    attCollection1[RepositoryOptionHandler.PREFEXOUTLOOK+ "WebClientUrl"] = webOption.WebClientUrl;
                    // The attribute collection is saved immediately, ahead of and apart from
                    // repoOption.Save.
                    attCollection1.Save();
                }
            }


            // When this hidden-feature flag is set, the audit retention is left as stored on the
            // server.
            if (HiddenFeatures.GetHiddenFeatures().HideAuditRetention == false)
            {
                // Audit data retention period
                try
                {
                    // read current value to see if it changed
                    int curretOption = repoOption.AuditDataRetentionPeriod;

                    int desiredOption;
                    if (webOption.AuditDataEnableRetentionPeriod)
                    {
                        desiredOption = webOption.AuditDataRetentionDays;
                    }
                    else
                    {
                        // Disabled is stored as -1. LoadRepositoryOptions reads any value of 0 or
                        // less as disabled and shows 90 days.
                        desiredOption = -1;
                    }
                    
                    // Assigned only when the value differs. Any exception in this block is logged,
                    // and the rest of the save still goes ahead.
                    if (desiredOption != curretOption)
                    {
                        repoOption.AuditDataRetentionPeriod = desiredOption;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }

            // Repository Language
            repoOption.Language = webOption.Language;

            // A single save for every RepositoryOptions change made above.
            repoOption.Save();

            // Reloads, so the caller gets the stored values plus the load-side placeholders, such
            // as 1 pass when wiping is off.
            return this.LoadRepositoryOptions();
        }

        /// <summary>
        /// Load Outlook options
        /// </summary>
        /// <returns></returns>
        public WebOutlookOption LoadOutlookOptions()
        {
            WebOutlookOption option = new WebOutlookOption();
            option.HasPriConfigureSettings = m_repo.SessionAdapter.HasAnyPrivileges(Privileges.ConfigureSettings);

            // Get the outlook options
            string temp = string.Empty;
            string templateName = string.Empty;
            string tempEmail = string.Empty;

            // All Outlook import settings live in this one attribute collection, shared with the
            // web client URL.
            TrusteeAttributeCollection attCollection = Trustee.GetAttributes(
                                       m_repo.GetAccountReference(new SecurityIdentifier("S-1-1-0")),
                                       m_repo.Session);

            // The indexer may throw for a missing key. The exception is swallowed, so temp stays
            // empty and the attachment fields keep their defaults.
            try
            {
                // Get the outlook options
                temp = attCollection[PREFEXOUTLOOK + DEFAULTBEHAVIOR];
            }
            catch (Exception) { }

            if (!string.IsNullOrEmpty(temp))
            {
                // This parse is outside any try, so a stored non-numeric value throws out of the
                // method.
                int option1 = int.Parse(temp);
                // For example, a stored "560" is 0x230. Masking with 0xf0 gives 0x30, so the mode
                // is LeaveInAndFileCopy; bit 0x100 is clear, so ApplyEMailField is false; bit
                // 0x200 is set, so FileDistributionList is true.
                switch (option1 & (int)RepositoryOptionHandler.AttachOptions.MSGOPT_ATCH_MASK)
                {
                    // "Email Behavior" options
                    case (int)RepositoryOptionHandler.AttachOptions.MSGOPT_ATCH_FILE:
                        option.AttachOption = AttachmentOption.FileSeparately;
                        break;
                    case (int)RepositoryOptionHandler.AttachOptions.MSGOPT_ATCH_BOTH:
                        option.AttachOption = AttachmentOption.LeaveInAndFileCopy;
                        break;
                    // LeaveInEmailDocument is the default setting
                    default:
                        option.AttachOption = AttachmentOption.LeaveInEmailDocument;
                        break;
                }

                // "Apply meta-data..." check box
                option.ApplyEMailField = ((option1 & (int)RepositoryOptionHandler.AttachOptions.MSGOPT_APPLYFIELDS) > 0);
                option.FileDistributionList = ((option1 & (int)RepositoryOptionHandler.AttachOptions.MSGOPT_FILELIST) > 0);

            }

            // Default Template
            try
            {
                // A missing key is swallowed, so DefaultTemplate comes back as "".
                templateName = attCollection[PREFEXOUTLOOK + DEFAULTTEMPLATE];
            }catch{}
            option.DefaultTemplate = templateName;

            // Default Email Import Folder
            try
            {
                tempEmail = attCollection[PREFEXOUTLOOK + DEFAULTEMAILIMPORTFOLDER];
            }
            catch { }
            finally
            {
                // The finally block runs whether or not the read threw. An empty folder value
                // causes the default path to be written and saved, so loading can change the
                // server. If that write fails, tempEmail stays empty.
                try
                {
                    // If current value is empty, we need to save default value (which could already exist)
                    if (string.IsNullOrEmpty(tempEmail))
                    {
                        attCollection[PREFEXOUTLOOK + DEFAULTEMAILIMPORTFOLDER] = DefaultEmailImportPath;
                        attCollection.Save();
                        tempEmail = DefaultEmailImportPath;
                    }
                }
                catch { }
            }
            option.DefaultEmailImportFolder = tempEmail;

            // Load all the associated template names to the options
            List<string> templateNames = new  List<string>();
            // Lists every template in the repository, not only those with field mappings. Each
            // item is cast to the concrete TemplateInfo to read its Name.
            foreach (ITemplateInfo templateInfo in Template.EnumAll(m_repo.Session))
            {
                TemplateInfo info = (TemplateInfo)templateInfo;
                templateNames.Add(info.Name);
            }
            option.TemplateNames = templateNames.ToArray();


            return option;
        }

        /// <summary>
        /// Set the Outlook import options
        /// </summary>
        /// <param name="webOption"></param>
        /// <param name="isClear"></param>
        /// <returns></returns>
        public WebOutlookOption SetOutlookImport(WebOutlookOption webOption, bool isClear)
        {
            // Changes below stay in memory until the single Save at the end. An exception before
            // that, for example from parsing a bad field ID, leaves the stored attributes
            // untouched.
            TrusteeAttributeCollection attCollection = Trustee.GetAttributes(
                                         m_repo.GetAccountReference(new SecurityIdentifier("S-1-1-0")),
                                         m_repo.Session);
            // Email Behavior

            // Clear the option if nothing is set
            if (!webOption.ApplyEMailField && !webOption.FileDistributionList && webOption.AttachOption == AttachmentOption.LeaveInEmailDocument)
            {
                attCollection.Remove(PREFEXOUTLOOK + DEFAULTBEHAVIOR);
            }
            else
            {
                // Starts at 0, so an AttachOption outside the three cases leaves the mode bits at
                // 0, which reads back as LeaveInEmailDocument. For example, FileSeparately with
                // ApplyEMailField gives 0x20 | 0x100 = 0x120, stored as "288".
                int option1 = 0;
                switch (webOption.AttachOption)
                {
                    // LeaveInEmailDocument is the default setting
                    case AttachmentOption.LeaveInEmailDocument:
                        option1 = (int)RepositoryOptionHandler.AttachOptions.MSGOPT_ATCH_LEAVE;
                        break;
                    case AttachmentOption.FileSeparately:
                        option1 = (int)RepositoryOptionHandler.AttachOptions.MSGOPT_ATCH_FILE;
                        break;
                    case AttachmentOption.LeaveInAndFileCopy:
                        option1 = (int)RepositoryOptionHandler.AttachOptions.MSGOPT_ATCH_BOTH;
                        break;
                }
                // "Apply meta-data..." check box
                if (webOption.ApplyEMailField)
                {
                    option1 |= (int)RepositoryOptionHandler.AttachOptions.MSGOPT_APPLYFIELDS;
                }
                if (webOption.FileDistributionList)
                {
                    option1 |= (int)RepositoryOptionHandler.AttachOptions.MSGOPT_FILELIST;
                }
                attCollection[PREFEXOUTLOOK + DEFAULTBEHAVIOR] = option1.ToString();
            }
            // Default template
            if (string.IsNullOrEmpty(webOption.DefaultTemplate))
            {
                attCollection.Remove(PREFEXOUTLOOK + DEFAULTTEMPLATE);
            }
            else
            {
                attCollection[PREFEXOUTLOOK + DEFAULTTEMPLATE] = webOption.DefaultTemplate;
            }

            // Remove all the associated options if clear checked
            if (isClear)
            {
                // The keys are copied into a list first, so removals do not change the sequence
                // being iterated.
                List<string> keys = attCollection.Keys.ToList();
                foreach (string key in keys)
                {
                    // This prefix match is culture-sensitive and case-sensitive. The readers use a
                    // case-insensitive ordinal match, so a differently cased key they see would
                    // not be cleared here.
                    if (key.StartsWith(PREFEXOUTLOOK + DEFAULTFIELD))
                    {
                        attCollection.Remove(key);
                    }
                }

                if (attCollection.ContainsKey(PREFEXOUTLOOK + DEFAULTEMAILIMPORTFOLDER))
                {
                    attCollection.Remove(PREFEXOUTLOOK + DEFAULTEMAILIMPORTFOLDER);
                }

            }

            // Email Field Mappings
            // Get the properties information from the web current webOption.Properties
            foreach (WebProperty pro in webOption.Properties)
            {
                string proKey = PREFEXOUTLOOK + DEFAULTFIELD;
                // pro.ID must be a numeric field ID. int.Parse and Field.GetInfo throw otherwise,
                // which stops the method before Save.
                proKey += Field.GetInfo(int.Parse(pro.ID), m_repo.Session).Name;
                // If the value is none, remove the corresponding key
                if (pro.Value == EmailProperty.NONE)
                {
                    // Removal is wrapped in a try so that clearing a mapping that was never stored
                    // is not an error.
                    try
                    {
                        attCollection.Remove(proKey);
                    }catch{}
                }
                else
                {
                    // Stores the enum's integer as decimal text. The readers convert it back with
                    // int.Parse and a cast.
                    attCollection[proKey] = ((int)pro.Value).ToString();
                }
            }

            // Default Email Import Folder
            if (!string.IsNullOrEmpty(webOption.DefaultEmailImportFolder))
            {
                attCollection[PREFEXOUTLOOK + DEFAULTEMAILIMPORTFOLDER] = webOption.DefaultEmailImportFolder;
            }

            attCollection.Save();


            // Reloads, which also writes the default import folder if none is now stored.
            return this.LoadOutlookOptions();
        }

        /// <summary>
        /// Get the repository associatedTemplates
        /// </summary>
        /// <returns></returns>
        public string[] GetAssociatedTemplates()
        {
            List<string> templates = new System.Collections.Generic.List<string>();
            TrusteeAttributeCollection attCollection = Trustee.GetAttributes(
                                        m_repo.GetAccountReference(new SecurityIdentifier("S-1-1-0")),
                                        m_repo.Session);

            // Keys matching this prefix are field mappings, and the rest of each key is the field
            // name.
            const string prefex = PREFEXOUTLOOK + DEFAULTFIELD; 
            Dictionary<string, EmailProperty> allProperties =
                new Dictionary<string, EmailProperty>();
            string fieldName = string.Empty;

            // Get all the related properties from the attCollection
            for (int i = 0; i != attCollection.Count; i++)
            {
                string key = attCollection.Keys.ElementAt(i);
                // Case-insensitive, so mapping keys of any case are recognised here.
                if (key.StartsWith(prefex, StringComparison.OrdinalIgnoreCase))
                {
                    fieldName = key.Substring(prefex.Length);
                    // skip fields that cannot be found
                    FieldInfo finfo = null;
                    try
                    {
                        // Mappings whose field no longer resolves are skipped through continue
                        // rather than failing the whole call.
                        finfo = Field.GetInfo(fieldName, m_repo.Session);
                    }
                    catch (Exception) { continue; }

                    // Keyed by the repository's spelling of the field name, so keys differing only
                    // in case merge, with the last one winning. The parse is outside the try, so a
                    // non-numeric value throws out of the method.
                    allProperties[finfo.Name] = (EmailProperty)int.Parse(attCollection[key].ToString());

                }
            }

            // A template is listed once if any of its fields has a mapping. The break stops it
            // being added again when it has several mapped fields.
            using (TemplateInfoReader tir = Template.EnumAll(m_repo.Session))
            {
                foreach (TemplateInfo templateInfo in tir)
                {
                    foreach (FieldInfo info in templateInfo.Fields)
                    {
                        if (allProperties.ContainsKey(info.Name))
                        {
                            templates.Add(templateInfo.Name);
                            break;
                        }
                    }
                }
            }

            return templates.ToArray();
        }

        /// <summary>
        /// Remove associated template
        /// </summary>
        /// <param name="templateName"></param>
        public void RemoveAssociatedTemplate(string templateName)
        {
            TrusteeAttributeCollection attCollection = Trustee.GetAttributes(
                                       m_repo.GetAccountReference(new SecurityIdentifier("S-1-1-0")),
                                       m_repo.Session);



            // Removes the mapping key for every field of the named template. Fields shared with
            // other templates lose their mappings for those templates too, since keys are per
            // field and not per template.
            TemplateInfo info = Template.GetInfo(templateName, m_repo.Session);

            foreach (FieldInfo fieldInfo in info.Fields)
            {
                string proKey = PREFEXOUTLOOK + DEFAULTFIELD;
                proKey += fieldInfo.Name;
                try
                {
                    // Swallows the error for fields that have no stored mapping.
                    attCollection.Remove(proKey);
                }
                catch { }
            }

            // A single save after all removals.
            attCollection.Save();

        }

        /// <summary>
        /// Get the specified properties
        /// </summary>
        /// <param name="templateName"></param>
        /// <returns></returns>
        public WebProperty[] GetFieldsProperty(string templateName)
        {
            List<WebProperty> properties = new List<WebProperty>();
            List<string> fieldNames = new List<string>();

            // The template's own field names limit which stored mappings are reported.
            TemplateInfo templateInfo = Template.GetInfo(templateName, m_repo.Session);
            foreach (FieldInfo fieldInfo in templateInfo.Fields)
            {
                fieldNames.Add(fieldInfo.Name);
            }

            TrusteeAttributeCollection attCollection = Trustee.GetAttributes(
                                         m_repo.GetAccountReference(new SecurityIdentifier("S-1-1-0")),
                                         m_repo.Session);





            Dictionary<string, EmailProperty> allProperties =
                new Dictionary<string, EmailProperty>();
            string fieldName = string.Empty;
            string prefex = PREFEXOUTLOOK + DEFAULTFIELD;

            // Get all the related properties from the attCollection
            for (int i = 0; i != attCollection.Count; i++)
            {
                string key = attCollection.Keys.ElementAt(i);
                if (key.StartsWith(prefex, StringComparison.OrdinalIgnoreCase))
                {
                    fieldName = key.Substring(prefex.Length);
                    // The prefix match is case-insensitive, but this Contains check is
                    // case-sensitive. A key whose field part differs in case from the template's
                    // field name is therefore ignored.
                    if (fieldNames.Contains(fieldName))
                    {
                        // skip fields that cannot be found
                        FieldInfo finfo = null;
                        try
                        {
                            finfo = Field.GetInfo(fieldName, m_repo.Session);
                        }
                        catch (Exception) { continue; }

                        // Stored under the resolved field name, which the lookup below matches
                        // against the template's field names.
                        allProperties[finfo.Name] = (EmailProperty)int.Parse(attCollection[key].ToString());
                    }
                }
            }


            // Get the properties information from the repository
            foreach (string name in fieldNames)
            {
                WebProperty property = new WebProperty();
                // Resolved again per field to get its numeric ID and type. The ID is returned as
                // text, and the Set methods parse it back with int.Parse.
                FieldInfo info = Field.GetInfo(name, m_repo.Session);
                property.ID = info.Id.ToString();
                property.Name = name;
                EmailProperty prop;
                // Fields with no stored mapping report NONE.
                if (allProperties.TryGetValue(name, out prop))
                {
                    property.Value = prop;
                }
                else
                {
                    property.Value = EmailProperty.NONE;
                }

                // DateTime and Date fields become Date, List and String fields become String, and
                // every other field type becomes None.
                switch (info.FieldType)
                {
                    case FieldType.DateTime:
                    case FieldType.Date:
                        property.Type = EmailFieldType.Date;
                        break;
                    case FieldType.List:
                    case FieldType.String:
                        property.Type = EmailFieldType.String;
                        break;
                    default:
                        property.Type = EmailFieldType.None;
                        break;
                }

                properties.Add(property);
            }

            return properties.ToArray();
        }

        /// <summary>
        /// Set the specified properties
        /// </summary>
        /// <param name="properties"></param>
        public void SetFieldsProperty(WebProperty[] properties)
        {
            // Uses the same mapping loop as SetOutlookImport, but leaves every other Outlook
            // setting untouched.
            TrusteeAttributeCollection attCollection = Trustee.GetAttributes(
                                        m_repo.GetAccountReference(new SecurityIdentifier("S-1-1-0")),
                                        m_repo.Session);
            // Email Field Mappings
            // Get the properties information from the web current webOption.Properties
            foreach (WebProperty pro in properties)
            {
                string proKey = PREFEXOUTLOOK + DEFAULTFIELD;
                proKey += Field.GetInfo(int.Parse(pro.ID), m_repo.Session).Name;
                // If the value is none, remove the corresponding key
                if (pro.Value == EmailProperty.NONE)
                {
                    try
                    {
                        // A missing key is ignored when a mapping is set to NONE.
                        attCollection.Remove(proKey);
                    }
                    catch { }
                }
                else
                {
                    attCollection[proKey] = ((int)pro.Value).ToString();
                }
            }

            // Nothing reaches the server until this save, so a bad field ID above leaves the
            // stored mappings unchanged.
            attCollection.Save();

        }


        /// <summary>
        /// Load the import services configuration.
        /// </summary>
        /// <returns></returns>
        public ImportServiceConfigure LoadImportServiceConfiguration()
        {
            // Returned as-is, empty, if anything below throws.
            ImportServiceConfigure importServicesConfig = new ImportServiceConfigure();
            try
            {
                // Creates a new client on every call from the region setting, and reads the table
                // name from app settings each time.
                IAmazonDynamoDB ddb = new AmazonDynamoDBClient(Amazon.RegionEndpoint.GetBySystemName(awsRegion));
                string tableName = System.Configuration.ConfigurationManager.AppSettings["CloudImportServicesTableName"];
                WebImportServiceDynamo wisDynamo = new WebImportServiceDynamo(tableName);
                // The configuration is stored per repository, keyed by m_repo.Name.
                importServicesConfig = wisDynamo.ReadFromDynamo(ddb, m_repo.Name);
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so the caller gets the empty default
                // object and no error.
                Logger.LogImportantException(ex);
            }
            return importServicesConfig;
        }

        /// <summary>
        /// Store the import services configuration.
        /// </summary>
        /// <param name="importServicesConfig"></param>
        public ImportServiceConfigure StoreImportServiceConfiguration(ImportServiceConfigure importServicesConfig)
        {
            // Returned empty when the store fails, so failure shows up only as an empty result.
            ImportServiceConfigure newImportServiceConfigure = new ImportServiceConfigure();
            try
            {
                IAmazonDynamoDB ddb = new AmazonDynamoDBClient(Amazon.RegionEndpoint.GetBySystemName(awsRegion));
                string tableName = System.Configuration.ConfigurationManager.AppSettings["CloudImportServicesTableName"];
                WebImportServiceDynamo wisDynamo = new WebImportServiceDynamo(tableName);
                // Returns what StoreInDynamo gives back for this repository, not the object that
                // was passed in.
                newImportServiceConfigure = wisDynamo.StoreInDynamo(ddb, m_repo.Name, importServicesConfig);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            return newImportServiceConfigure;
        }

        /// <summary>
        /// Load the associated apps configuration from dynamodb.
        /// </summary>
        /// <returns></returns>
        public WebLaserAppConfigure LoadLaserAppConfigure()
        {
            // Left empty if the client, the settings or the load fail.
            WebLaserAppConfigure appConfigure = new WebLaserAppConfigure();
            try
            {
                AmazonDynamoDBClient ddb = new AmazonDynamoDBClient(Amazon.RegionEndpoint.GetBySystemName(awsRegion));
                string tableName = System.Configuration.ConfigurationManager.AppSettings["LaserAppTableName"];
                string userConigTableName = System.Configuration.ConfigurationManager.AppSettings["LaserAppUserConfigTableName"];

                // Reads from both the app table and the user config table, keyed by repository
                // name.
                appConfigure = LaserApp.LoadLaserAppConfigure(ddb, tableName,userConigTableName,m_repo.Name, null);
            }
            catch (System.Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            return appConfigure;
        }

        /// <summary>
        /// Store the associated apps configuration to dynamodb.
        /// </summary>
        /// <param name="laserAppConfig"></param>
        public WebLaserAppConfigure StoreLaserAppConfigure(WebLaserAppConfigure laserAppConfig)
        {
            // Returned empty when the store fails. Errors are only logged.
            WebLaserAppConfigure appConfigure = new WebLaserAppConfigure();
            try
            {
                AmazonDynamoDBClient ddb = new AmazonDynamoDBClient(Amazon.RegionEndpoint.GetBySystemName(awsRegion));
                string tableName = System.Configuration.ConfigurationManager.AppSettings["LaserAppTableName"];
                string userConigTableName = System.Configuration.ConfigurationManager.AppSettings["LaserAppUserConfigTableName"];

                // Returns the configuration as StoreLaserAppConfigure gives it back.
                appConfigure = LaserApp.StoreLaserAppConfigure(ddb, tableName, userConigTableName, m_repo.Name, null, laserAppConfig);
            }
            catch (System.Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            return appConfigure;
        }

        /// <summary>
        /// Loads by repository name plus the account ID from the current claims. A missing account
        /// ID throws inside the try, so it is logged and an empty configuration is returned.
        /// </summary>
        public WebDocuSignConfigure LoadDocuSignConfigure()
        {
            WebDocuSignConfigure docuSignConfigure = new WebDocuSignConfigure();
            try
            {
                AmazonDynamoDBClient ddb = new AmazonDynamoDBClient(Amazon.RegionEndpoint.GetBySystemName(awsRegion));
                string accountId = ClaimsReader.GetCurrentClaims().AccountId;
                if (string.IsNullOrEmpty(accountId))
                {
                    throw new System.Exception(StringTable.GetString("SERVICE_UNAVAILABLE_NO_CLAIMS"));
                }
                string tableName = System.Configuration.ConfigurationManager.AppSettings["DocuSignTableName"];
                docuSignConfigure = DocuSign.LoadDocuSignConfigure(ddb, tableName, m_repo.Name, accountId);
            }
            catch (System.Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            return docuSignConfigure;

        }

        /// <summary>
        /// Store the account attribute docusign configuration to dynamodb.
        /// </summary>
        public WebDocuSignConfigure StoreDocuSignConfigure(WebDocuSignConfigure docuSignConfig)
        {
            // Returned empty when any step below throws.
            WebDocuSignConfigure newDocuSignConfigure = new WebDocuSignConfigure();
            try
            {
                AmazonDynamoDBClient ddb = new AmazonDynamoDBClient(Amazon.RegionEndpoint.GetBySystemName(awsRegion));
                // Without an account ID in the claims, nothing is stored, no message is sent and
                // the cache is left alone.
                string accountId = ClaimsReader.GetCurrentClaims().AccountId;
                if (string.IsNullOrEmpty(accountId))
                {
                    throw new System.Exception(StringTable.GetString("SERVICE_UNAVAILABLE_NO_CLAIMS"));
                }
                string tableName = System.Configuration.ConfigurationManager.AppSettings["DocuSignTableName"];
                newDocuSignConfigure = DocuSign.StoreDocuSignConfigure(ddb, tableName, m_repo.Name, accountId, docuSignConfig);

                // notify connect via long poll
                RwsLongPoll.SendMessage(new RwsLongPoll.ThirdPartyAccountInfoChangeMessage()
                {
                    ThirdPartyAppName = RwsLongPoll.ThirdPartyAppName.Docusign,
                    Metadata = new Dictionary<string, string>
                    {
                        ["repoName"] = m_repo.Name
                    }
                });

                // clear cache for repo
                DocusignIntegration.DSProxyInfo.ClearDSProxyCache(m_repo.Name);
            }
            catch (System.Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            // Returns the stored result, or an empty object on any failure.
            return newDocuSignConfigure;
        }
    }
}
