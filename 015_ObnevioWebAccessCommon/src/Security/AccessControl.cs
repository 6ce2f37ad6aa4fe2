/*
 * Gates admin pages, signs users in from a session key, and summarizes a trustee's rights for
 * display. The admin check allows local requests outright. Remote ones need remote access enabled
 * and a Windows identity, taken directly or built from a UPN claim, that is in a local managers
 * group or the Administrators role; one overload turns the result into an AccessControlException.
 * The HTTP handler turns a session key into a claims principal and replaces the caller's WIF
 * session with it. AccessTokenHelpers fills a WAAccessToken from the current session or a given
 * trustee, using lookup tables built once by its static constructor to localize flag bits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System.Security.Principal;
using System.Web.Configuration;
using System.Web;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Data;
using System.Security.Claims;
using System.IdentityModel.Services;
using System.Xml;
using System.IdentityModel.Tokens;
using System.Net;
using Obnevio.IdentityModel;
using LfPortable.Security.Principal;

namespace Obnevio.WebAccess.Common.Security
{
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    using Trustee = Obnevio.RepositoryAccess.Trustee;

    /// <summary>
    /// Thrown by the admin check. The parameterless form carries the framework's default message
    /// and is used for the anonymous Windows case; the keyed form looks its key up in the localized
    /// string table.
    /// </summary>
    public class AccessControlException : Exception
    {
        public AccessControlException()
        {
        }

        public AccessControlException(string key)
            : base(Obnevio.WebAccess.Resources.StringTable.GetString(key))
        {
        }
    }

    public class AccessControl
    {
        /// <summary>
        /// Turns the result-returning overload into control flow. It returns normally on Allow,
        /// throws with no message key on Inconclusive, and throws with the localized denial key on
        /// Deny or any other value. The user name filled in by the inner check is discarded here.
        /// </summary>
        public static void EnforceAdminAccess(HttpRequest Request, HttpContext Context)
        {
            // no qualified user to check in for Admin
            string currentUser = String.Empty;

            string key;
            switch (EnforceAdminAccess(Request, Context, ref currentUser, out key))
            {
                case AccessResult.Allow:
                    return;
                case AccessResult.Inconclusive:
                    throw new AccessControlException();
                case AccessResult.Deny:
                default:
                    throw new AccessControlException(key);
            }
        }

        /// <summary>
        /// Decides admin access and sets errorKey on every path: null on Allow and Inconclusive, a
        /// string-table key on Deny. currentUser is overwritten whenever a Windows identity is
        /// resolved and checked without an exception, even if access is then denied; otherwise it
        /// keeps the caller's value.
        /// </summary>
        public static AccessResult EnforceAdminAccess(HttpRequest Request, HttpContext Context,
            ref String currentUser, out String errorKey)
        {            
            // Requests that the framework reports as local skip every check below and reach Allow.
            if (Request.IsLocal == false)
            {
                ISecuritySettings security = WAConfigHelper.GetConfiguration().SecuritySettings;
                // A missing security section counts the same as remote access switched off, so
                // remote admin access needs an explicit opt-in.
                if (security == null || security.AllowRemoteAccess == false)
                {
                    errorKey = "CONFIGURATION_LOCAL_ACCESS_ONLY_ERROR";
                    return AccessResult.Deny;
                }

                // admin access is restricted to users in the "Obnevio Web Configuration Managers" local group or the Administrators group
                Boolean isAdminAllowed = false;
                // The authentication mode is read from the application's root web.config on each
                // call. Only the Windows and None modes lead to an identity check; any other mode
                // leaves winIdentity null, so the request is denied.
                var webConfig = WebConfigurationManager.OpenWebConfiguration("~");
                SystemWebSectionGroup sysWebSectionGroup = (SystemWebSectionGroup)webConfig.GetSectionGroup("system.web");
                bool isWindowsAuthentication = sysWebSectionGroup.Authentication.Mode == AuthenticationMode.Windows;
                bool isClaimsAuthentication = sysWebSectionGroup.Authentication.Mode == AuthenticationMode.None;
                // Any exception inside this block, such as a failed cast, a failed identity lookup
                // or a directory error, is caught and ignored. The decision then uses whatever
                // isAdminAllowed held at that point, which is false unless a check had already
                // succeeded.
                try
                {
                    WindowsIdentity winIdentity = null;
                    if(isWindowsAuthentication)
                    {
                        // The current identity is cast directly. The cast throws if it is not a
                        // WindowsIdentity, and that exception ends in Deny through the catch
                        // below.
                        winIdentity = (WindowsIdentity)HttpContext.Current.User.Identity;
                        if (winIdentity.IsAnonymous)
                        {
                            // An anonymous Windows user gets Inconclusive instead of Deny, and a
                            // Send401 flag is stored in the per-request items collection. This
                            // lets the caller tell a missing login apart from a refused one.
                            Context.Items["Send401"] = true;
                            errorKey = null;
                            return AccessResult.Inconclusive;
                        }
                    }
                    else if(isClaimsAuthentication)
                    {
                        // With mode None the identity is treated as claims-based. The first UPN
                        // claim is used to build a Windows identity from the user principal name,
                        // so the same group checks can run. Without a UPN claim no identity is
                        // built and the request ends in Deny.
                        Claim claim = ((ClaimsIdentity)HttpContext.Current.User.Identity).Claims.Where(t => t.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/upn").FirstOrDefault();
                        if (claim != null)
                        {
                            winIdentity = new WindowsIdentity(claim.Value);
                        }
                    }

                    if (winIdentity != null)
                    {
                        WindowsPrincipal winPrincipal = new WindowsPrincipal(winIdentity);

                        // The managers group is looked up by SAM account name in the local
                        // machine's account store, not in a domain.
                        using (PrincipalContext computerContext = new PrincipalContext(ContextType.Machine))
                        {
                            String adminGroup = "Obnevio Web Configuration Managers";

                            // FindByIdentity returns null when no such local group exists; then
                            // only the Administrators check below can grant access.
                            using (GroupPrincipal adminGroupPrincipal = GroupPrincipal.FindByIdentity(computerContext,
                                System.DirectoryServices.AccountManagement.IdentityType.SamAccountName, adminGroup))
                            {

                                //If adminGroupPrincipal is null, domain security accounts are being used to manage Windows IIS
                                if (adminGroupPrincipal != null)
                                {
                                    // Membership is tested by the group's SID against the groups
                                    // in the user's Windows token.
                                    isAdminAllowed = winPrincipal.IsInRole(adminGroupPrincipal.Sid);
                                }
                            }
                        }

                        //Check if user is in Administrators group
                        isAdminAllowed |= winPrincipal.IsInRole(WindowsBuiltInRole.Administrator);

                        currentUser = winIdentity.Name.Replace("\\", @"\\");
                    }
                }
                catch (Exception)
                {
                    //No AD could be accessed, which could be because of network issue, or WA-server was not installed on a domain controller. 
                }

                // Reached only for remote requests.
                if (!isAdminAllowed)
                {
                    errorKey = "ACCESS_IS_DENIED";
                    return AccessResult.Deny;
                }
            }

            errorKey = null;
            return AccessResult.Allow;
        }
    }

    public class IntegrationAuthenticationHandler : System.Web.IHttpHandler
    {
        #region IHttpHandler Members

        /// <summary>
        /// Returning true lets ASP.NET reuse one instance across requests. The handler has no
        /// instance fields, so requests share no state through it.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        /// <summary>
        /// Reads sessionKey through HttpRequest's indexer, which searches the query string, form,
        /// cookies and server variables, and signs the caller in with it. Any failure is logged and
        /// reported as status 500. On success the status is left at its default and the response
        /// carries the session cookie written below.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            try
            {
                String sessionToken = context.Request["sessionKey"];
                PassTokensToIdentityModel(sessionToken);
            }
            catch (System.Exception ex)
            {
                Logger.LogImportantException(ex);
                context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
            }
        }

        /// <summary>
        /// Exchanges a session key for a WIF session. The key is resolved to a serialized security
        /// token, and that token to a claims principal. The principal is then wrapped in a session
        /// token that replaces any existing session.
        /// </summary>
        public void PassTokensToIdentityModel(String sessionToken)
        {
            string securityToken = ((LFIdentityService)CatalystIdentityService.DefaultInstance).GetSecurityTokenStringFromSessionKey(sessionToken);
            ClaimsPrincipal claimsPrincipal = ((LFIdentityService)CatalystIdentityService.DefaultInstance).GetClaimsPrincipal(securityToken);

            ClaimsIdentity claimsIdentity = (ClaimsIdentity)claimsPrincipal.Identity;
            // The raw token string is kept as the bootstrap context and the session key as an
            // extra claim, so both can be recovered from the identity later.
            claimsIdentity.BootstrapContext = securityToken;
            claimsIdentity.AddClaim(new Claim("http://obnevio.com/identity/claims/sessionkey", sessionToken));

            // The issue time is backdated by five minutes, so a call at 10:00 UTC gives issued
            // 09:55; this tolerates small clock differences between machines.
            DateTime issued = DateTime.UtcNow.Subtract(new TimeSpan(0, 5, 0));
            // The lifetime is the configured persistent session lifetime, or eight hours when none
            // is set. At 10:00 UTC with no setting, expires is 18:00.
            DateTime expires = DateTime.UtcNow.Add(FederatedAuthentication.FederationConfiguration.CookieHandler.PersistentSessionLifetime.GetValueOrDefault(new TimeSpan(8, 0, 0)));
            // The session key doubles as the token's context id. Reference mode keeps the token in
            // the server-side session cache and puts only a reference in the cookie.
            SessionSecurityToken sessionSecurityToken = new SessionSecurityToken(claimsPrincipal, new UniqueId(sessionToken), string.Empty, string.Empty, issued, expires, null)
            {
                IsReferenceMode = true
            };

            // Signing out first deletes any current session cookie, so the new principal replaces
            // an older one rather than coexisting with it. The true argument then writes the new
            // session cookie and sets the current principal.
            FederatedAuthentication.SessionAuthenticationModule.SignOut();
            FederatedAuthentication.SessionAuthenticationModule.AuthenticateSessionSecurityToken(sessionSecurityToken, true);
        }
        #endregion
    }

    /// <summary>
    /// Serializable summary of what a trustee may do, filled by AccessTokenHelpers.GetAccessToken.
    /// Every list starts empty, never null. The feature right, privilege and audit lists hold
    /// localized display text rather than raw enum values.
    /// </summary>
    [Serializable()]
    public class WAAccessToken
    {
        public List<TagDefinition> Tags;
        public List<TrusteeListItem> Groups;
        public List<String> FeatureRights;
        public List<String> Privileges;
        public List<String> Watermarks;
        public List<String> AuditMask;

        public WAAccessToken()
        {
            Tags = new List<TagDefinition>();
            Groups = new List<TrusteeListItem>();
            FeatureRights = new List<String>();
            Privileges = new List<String>();
            Watermarks = new List<String>();
            AuditMask = new List<String>();
        }
    }

    /// <summary>
    /// Converts repository access information into a WAAccessToken. Three lookup tables, keyed by
    /// feature right, privilege and audit class, are filled once by the static constructor and are
    /// only read after that. Their keys decide which flags get reported, and each value holds a
    /// string-table key that is localized when a token is built.
    /// </summary>
    public class AccessTokenHelpers
    {
        public class FeatureRightDef
        {
            public String DisplayName;
            public String Abbreviation;
            public FeatureRightDef(String _DisplayName, String _Abbreviation)
            {
                DisplayName = _DisplayName;
                Abbreviation = _Abbreviation;
            }
        }
        /// <summary>
        /// Holds only rights that HiddenRights reports as visible, so a hidden right never appears
        /// in a token even when it is granted.
        /// </summary>
        static Dictionary<FeatureRights, FeatureRightDef> featureRightDefs;
        private static void initFeatureRightDefs()
        {
            // The null check makes the call idempotent; the static constructor is its only caller.
            if (featureRightDefs != null)
                return;

            FeatureRights[] frs = HiddenRights.GetVisibleFeatureRights();
            featureRightDefs = new Dictionary<FeatureRights, FeatureRightDef>();
            foreach (FeatureRights fr in frs)
            {
                // Because this uses indexer assignment, a right listed twice just overwrites its
                // own entry.
                featureRightDefs[fr] = LookupFeatureRight(fr);
            }
        }

        /// <summary>
        /// Maps a right to its string-table key and three-letter abbreviation. An unmatched value
        /// throws. Because this runs from the static constructor, that throw makes every later use
        /// of AccessTokenHelpers fail with a TypeInitializationException.
        /// </summary>
        private static FeatureRightDef LookupFeatureRight(FeatureRights fr)
        {
            switch (fr)
            {
                case FeatureRights.DocMove: return new FeatureRightDef("FEATURE_RIGHT_MOVE_DESC", "Mov");
                case FeatureRights.DocDelete: return new FeatureRightDef("FEATURE_RIGHT_DELETE_DESC", "Del");
                case FeatureRights.Scan: return new FeatureRightDef("FEATURE_RIGHT_SCAN_DESC", "Scn");
                case FeatureRights.Import: return new FeatureRightDef("FEATURE_RIGHT_IMPORT_DESC", "Imp");
                case FeatureRights.Browse: return new FeatureRightDef("FEATURE_RIGHT_SEARCH_DESC", "Sch");
                case FeatureRights.Modify: return new FeatureRightDef("FEATURE_RIGHT_EDIT_DESC", "Edt");
                case FeatureRights.SaveAs: return new FeatureRightDef("FEATURE_RIGHT_PROCESS_DESC", "Pro");
                case FeatureRights.PageRestore: return new FeatureRightDef("FEATURE_RIGHT_PROPERTIES_DESC", "Prp");
                case FeatureRights.Migrate: return new FeatureRightDef("FEATURE_RIGHT_MIGRATE_DESC", "Mig");
                case FeatureRights.Watermark: return new FeatureRightDef("FEATURE_RIGHT_WATERMARK_DESC", "Wtr");

                // obsolete bits
                case FeatureRights.Export:
                    {
                        // Export's label depends on the operation mode at the moment the table is
                        // built. The table is cached for the AppDomain, so a later mode change
                        // does not relabel it.
                        if (OperationMode.Mode == Mode.WebAccess)
                            return new FeatureRightDef("FEATURE_RIGHT_PRINT_EXPORT_DESC", "PrX");
                        return new FeatureRightDef("FEATURE_RIGHT_EXPORT_DESC", "Exp");
                    }
                case FeatureRights.Print: return new FeatureRightDef("FEATURE_RIGHT_PRINT_DESC", "Prt");
                default:
                    throw new Exception("Invalid feature right " + fr.ToString());
            }
        }


        public class PrivilegeDef
        {
            public String DisplayName;
            public String Abbreviation;
            public PrivilegeDef(String _DisplayName, String _Abbreviation)
            {
                DisplayName = _DisplayName;
                Abbreviation = _Abbreviation;
            }
        }

        /// <summary>
        /// Like featureRightDefs, only privileges present in this table are ever reported.
        /// </summary>
        static Dictionary<Privileges, PrivilegeDef> privilegeDefs;
        private static void initPrivilegeDefs()
        {
            if (privilegeDefs != null)
                return;

            // Use unfiltered list of visible privileges
            Privileges[] privs = HiddenRights.GetVisiblePrivilegesNoFilter();
            privilegeDefs = new Dictionary<Privileges, PrivilegeDef>();
            foreach (Privileges priv in privs)
            {
                privilegeDefs[priv] = LookupPrivilegeDef(priv);
            }
        }

        /// <summary>
        /// Follows the same pattern as LookupFeatureRight: any privilege from the visible list
        /// without a case here throws during static initialization.
        /// </summary>
        private static PrivilegeDef LookupPrivilegeDef(Privileges priv)
        {
            switch (priv)
            {
                case Privileges.ManageAccess: return new PrivilegeDef("PRIV_ENTRY_ACCESS_DESC", "Ent");
                case Privileges.ManageRecord: return new PrivilegeDef("PRIV_RECORDS_MANAGEMENT_DESC", "Rcd");
                case Privileges.ManageAudit: return new PrivilegeDef("PRIV_CONFIG_AUDIT_DESC", "Adt");
                case Privileges.ManageTrustee: return new PrivilegeDef("PRIV_TRUSTEE_DESC", "Tst");
                case Privileges.ManageVolume: return new PrivilegeDef("PRIV_VOLUME_DESC", "Vol");
                case Privileges.ManageMetadata: return new PrivilegeDef("PRIV_METADATA_DESC", "Met");
                case Privileges.CreateField: return new PrivilegeDef("PRIV_CREATE_FIELD_DESC", "Tcr");
                case Privileges.ManageStamp: return new PrivilegeDef("PRIV_STAMP_DESC", "Stp");
                case Privileges.ManageTag: return new PrivilegeDef("PRIV_TAG_DESC", "Tag");
                case Privileges.ManageLink: return new PrivilegeDef("PRIV_LINK_DESC", "Lnk");
                case Privileges.AssignPrivilege: return new PrivilegeDef("PRIV_SET_PRIVILEGE_DESC", "SPv");
                case Privileges.ManageConnection: return new PrivilegeDef("PRIV_CONNECTION_DESC", "Cnn");
                case Privileges.ManageConfiguration: return new PrivilegeDef("PRIV_CONFIGURE_DESC", "Cnf");
                case Privileges.Purge: return new PrivilegeDef("PRIV_PURGE_DESC", "Bin");
                case Privileges.ManageSearch: return new PrivilegeDef("PRIV_CONFIG_SEARCH_DESC", "SCg");
                case Privileges.ManageActivityLog: return new PrivilegeDef("PRIV_ACTIVITY_LOG_DESC", "Log");
                case Privileges.SilentFieldAccess: return new PrivilegeDef("PRIV_BYPASS_FFE_DESC", "BFt");
                case Privileges.SilentEntryListAccess: return new PrivilegeDef("PRIV_BYPASS_BROWSE_DESC", "BBw");
                case Privileges.ManageFieldForEntry: return new PrivilegeDef("PRIV_MANAGE_FFE_DESC", "FEx");
                case Privileges.ManageExternalTable: return new PrivilegeDef("PRIV_EXTERNAL_TABLE_DESC", "MEx");
                case Privileges.ResultsetAuditPolicyImmunity: return new PrivilegeDef("PRIV_RETRIEVE_AUDIT_DESC", "RAd");
                case Privileges.ManageCertificates: return new PrivilegeDef("PRIV_CERTIFICATE_DESC", "Mct");
                case Privileges.CreateVersionComment: return new PrivilegeDef("PRIV_VERSION_COMMENT_DESC", "Evc");
                case Privileges.DeleteVersion: return new PrivilegeDef("PRIV_DELETE_VERSION_DESC", "Ddv");
                case Privileges.ManageSecurityClassifications: return new PrivilegeDef("PRIV_CLASSIFICATION_LEVEL_DESC", "Css");
                default:
                    throw new Exception("Invalid privilege " + priv.ToString());
            }
        }

        public class AuditEventClassDef
        {
            public String DisplayName;
            public AuditEventClassDef(String _DisplayName)
            {
                DisplayName = _DisplayName;
            }
        }

        // the sixteen separately audited classes of event
        static Dictionary<AuditClasses, AuditEventClassDef> classDefs;

        private static void initAuditClassDefs()
        {
            if (classDefs != null)
                return;

            // Unlike the other two tables, this one is a fixed set rather than one filtered by
            // visibility. Its keys are the only audit classes GetAuditMask can report.
            classDefs = new Dictionary<AuditClasses, AuditEventClassDef>();
            classDefs[AuditClasses.Account] = new AuditEventClassDef("AUDIT_ACCOUNT_DESC");
            classDefs[AuditClasses.Annotation] = new AuditEventClassDef("AUDIT_ANNOTATION_DESC");
            classDefs[AuditClasses.AuditConfiguration] = new AuditEventClassDef("AUDIT_AUDIT_CONFIGURATION_DESC");
            classDefs[AuditClasses.Custom] = new AuditEventClassDef("AUDIT_CUSTOM_DESC");
            classDefs[AuditClasses.Entry] = new AuditEventClassDef("AUDIT_ENTRY_DESC");
            classDefs[AuditClasses.EntryList] = new AuditEventClassDef("AUDIT_ENTRY_LISTING_DESC");
            classDefs[AuditClasses.Export] = new AuditEventClassDef("AUDIT_EXPORT_DESC");
            classDefs[AuditClasses.Metadata] = new AuditEventClassDef("AUDIT_METADATA_DESC");
            classDefs[AuditClasses.Page] = new AuditEventClassDef("AUDIT_PAGE_DESC");
            classDefs[AuditClasses.PrivilegedUse] = new AuditEventClassDef("AUDIT_PRIVILEGED_DESC");
            classDefs[AuditClasses.RecordsManagement] = new AuditEventClassDef("AUDIT_RECORDS_MANAGEMENT_DESC");
            classDefs[AuditClasses.FilePlan] = new AuditEventClassDef("AUDIT_FILE_PLAN_DESC");
            classDefs[AuditClasses.Search] = new AuditEventClassDef("AUDIT_SEARCH_DESC");
            classDefs[AuditClasses.Session] = new AuditEventClassDef("AUDIT_SESSION_DESC");
            classDefs[AuditClasses.ViewAccess] = new AuditEventClassDef("AUDIT_VIEW_CONTENT_DESC");
            classDefs[AuditClasses.Volume] = new AuditEventClassDef("AUDIT_VOLUME_DESC");
        }

        /// <summary>
        /// Runs once per AppDomain before first use, so all three tables are complete before any
        /// public method reads them. An exception in any init step leaves the class unusable.
        /// </summary>
        static AccessTokenHelpers()
        {
            initFeatureRightDefs();
            initPrivilegeDefs();
            initAuditClassDefs();
        }

        /// <summary>
        /// Returns an access token which includes tags, trustees, and privileges.
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="trusteeSid">The Sid of the trustee whose privileges will be shown. 
        /// If null then the current user's rights will be displayed.</param>
        /// <returns></returns>
        public static WAAccessToken GetAccessToken(WARepository repo, LFSecurityIdentifier trusteeSid)
        {
            WAAccessToken token = new WAAccessToken();
            // list of all group sids in the list of accessible AD accounts
            HashSet<LFSecurityIdentifier> winAccts = new HashSet<LFSecurityIdentifier>();
            // The full list of Windows accounts known to the repository is loaded on every call
            // and turned into a SID set, so GetGroups can test membership with a hash lookup.
            foreach (TrusteeInfo winAcct in Trustee.EnumAllWindowsAccounts(repo.Session, 0, -1))
            {
                winAccts.Add(LFSecurityIdentifier.ToLFSid(winAcct.Sid));
            }

            if (trusteeSid == null) // Current user rights
            {
                // For the current user, the session's authorized tags are used and only secure
                // ones are kept.
                foreach (ITagInfo tag in repo.SessionAdapter.EnumAuthorizedTags())
                {
                    TagInfo asTag = (TagInfo)tag;
                    if (asTag.IsSecure)
                    {
                        token.Tags.Add(new TagDefinition(asTag));
                    }
                }
                // SIDs are converted to LFSecurityIdentifier before GetGroups, matching the type
                // stored in winAccts so the set lookup compares values of the same type.
                GetGroups(repo.SessionAdapter.GetGroupIdentities().Select(sid => LFSecurityIdentifier.ToLFSid(sid)).ToList(), winAccts, repo, token);
                GetPrivileges(repo.SessionAdapter.FeatureRights, repo.SessionAdapter.Privileges, token);

                // Watermarks are read only when the repository reports support for them; otherwise
                // the list stays empty.
                if (repo.HasWatermarks)
                {
                    foreach (String wm in repo.SessionAdapter.GetWatermarks())
                    {
                        token.Watermarks.Add(wm);
                    }
                }

                GetAuditMask(token, repo.SessionAdapter.SuccessAuditMask, repo.SessionAdapter.FailureAuditMask);
            }
            else
            {
                // For another trustee, one effective-access lookup supplies the tags, groups,
                // rights, watermarks and audit masks together.
                EffectiveAccessTokenInfo effectiveAccess = Trustee.GetEffectiveAccessTokenInfo(trusteeSid, repo.Session);
                foreach (AssignedTag tag in effectiveAccess.Tags)
                {
                    if (tag.IsSecure)
                    {
                        token.Tags.Add(new TagDefinition(tag));
                    }
                }
                GetGroups(effectiveAccess.Groups.Select(sid => LFSecurityIdentifier.ToLFSid(sid)).ToList(), winAccts, repo, token);
                GetPrivileges(effectiveAccess.FeatureRights, effectiveAccess.Privileges, token);
                // The list is copied in when present; otherwise the token keeps its empty list.
                if (effectiveAccess.Watermarks != null)
                    token.Watermarks.AddRange(effectiveAccess.Watermarks);

                GetAuditMask(token, effectiveAccess.SuccessAuditMasks, effectiveAccess.FailureAuditMasks);
            }

            return token;
        }

        /// <summary>
        /// Adds one formatted line per audit class that is audited on success, failure or both. The
        /// formatter receives the localized class name as its first argument and the joined
        /// severities as its second. For example, with Entry set in both masks and Search only in
        /// the success mask, Entry yields the success and failure labels joined by a comma, Search
        /// yields only the success label, and a class set in neither mask adds nothing.
        /// </summary>
        private static void GetAuditMask(WAAccessToken token, AuditClasses success, AuditClasses failure)
        {
            String successStr = Obnevio.WebAccess.Resources.StringTable.GetString("AUDIT_SUCCESS_DESC");
            String failureStr = Obnevio.WebAccess.Resources.StringTable.GetString("AUDIT_FAILURE_DESC");
            String formatter = Obnevio.WebAccess.Resources.StringTable.GetString("AUDIT_MASK_FORMATTER");

            foreach (AuditClasses auditClass in classDefs.Keys)
            {
                List<String> elements = new List<String>();
                // A class counts only if all of its bits are set, since the masked value must
                // equal the class itself.
                if ((success & auditClass) == auditClass)
                {
                    elements.Add(successStr);
                }
                if ((failure & auditClass) == auditClass)
                {
                    elements.Add(failureStr);
                }

                if (elements.Count > 0)
                {
                    string severities = String.Join(", ", elements.ToArray());
                    token.AuditMask.Add(String.Format(formatter, Obnevio.WebAccess.Resources.StringTable.GetString(classDefs[auditClass].DisplayName), severities));
                }
            }
        }

        /// <summary>
        /// Converts list of group sids to AccountReference names, filtering out Windows users/groups that no longer have accounts in Active Directory.
        /// </summary>
        /// <param name="tokenGroups"> list of group sids </param>
        /// <param name="winAccts"> list of all Windows user/group accounts in Directory Services </param>
        /// <param name="repo">repo object</param>
        /// <param name="token">WAAccessToken object</param>
        private static void GetGroups(IEnumerable<LFSecurityIdentifier> tokenGroups, HashSet<LFSecurityIdentifier> winAccts, WARepository repo, WAAccessToken token)
        {
            // Each SID is resolved through the repository. Non-Windows trustees are always kept,
            // while Windows trustees are kept only when their SID is in winAccts. A Windows group
            // missing from the enumeration is therefore dropped, but a non-Windows group is still
            // listed.
            foreach (LFSecurityIdentifier groupSid in tokenGroups)
            {
                AccountReference acctRef = repo.GetAccountReference(groupSid);
                if (acctRef.TrusteeType != TrusteeType.Windows || winAccts.Contains(groupSid))
                {
                    token.Groups.Add(new TrusteeListItem(acctRef));
                }
            }
        }

        /// <summary>
        /// Adds list of feature rights affirmatives and privileges to access token.
        /// </summary>
        /// <param name="frs">list of granted feature rights </param>
        /// <param name="privs">list of granted privileges </param>
        /// <param name="token"> WAAccessToken object </param>
        private static void GetPrivileges(FeatureRights frs, Privileges privs, WAAccessToken token)
        {
            // Iterating the table's keys rather than the granted flags means only rights in the
            // visible table can appear, in the dictionary's enumeration order. A right counts only
            // when all of its bits are set in frs.
            foreach (FeatureRights fr in featureRightDefs.Keys)
            {
                if ((frs & fr) == fr)
                {
                    token.FeatureRights.Add(Obnevio.WebAccess.Resources.StringTable.GetString(featureRightDefs[fr].DisplayName));
                }
            }

            // The same filter applies to privileges: a granted bit with no entry in privilegeDefs
            // is not reported.
            foreach (Privileges priv in privilegeDefs.Keys)
            {
                if ((privs & priv) == priv)
                {
                    token.Privileges.Add(Obnevio.WebAccess.Resources.StringTable.GetString(privilegeDefs[priv].DisplayName));
                }
            }
        }
    }
}
