/*
 * Gathers, per repository, what the signed-in user may do and how the web client should behave,
 * and hands it to the browser as JSON. LoginInfo's constructor reads rights and privileges from
 * the repository's connection, licensed features from the server, and options from the database.
 * It also reads refresh, mail and metadata settings from the web configuration, then splits the
 * server version string. ConnectionData builds one LoginInfo per repository keyed by name,
 * optionally skipping repositories the connection manager reports as not logged in, and serializes
 * the map. It also turns the security of at most 25 volumes into a JSON map keyed by volume id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Security.Principal;
using System.Web.Configuration;
using LfAuthenticationLib;
using LFSO91Lib;
using System.Text.RegularExpressions;
using Obnevio.WebAccess.Common.Security;

namespace Obnevio.WebAccess.Common.Util
{
    [Serializable]
    public partial class LoginInfo
    {
        static Regex s_versionPattern = new Regex(@"(\d+).(\d+).(\d+)");
        
        public bool Scan;
        public bool Import;
        public bool Search;
        public bool Print;
        public bool Export;
        public bool EditText;
        public bool Move;
        public bool Process;
        public bool MoreInfo;
        public bool Delete;
        public bool Migrate;
        public bool DigitalSignatures;
        public bool DocuSign;
        public bool ACL;
        public bool Purge;
        public bool FilterExp;
        public bool Mapi;
        public bool ManageEntry;         // Does the user have MANAGE_ENTRIES privilege?
        public bool ManageRM;        // Does the user have MANAGE_RM privilege?
        public bool HasRM;       // Does the server.have the "Records Management" license feature?
        public string User;             // User name
        public bool ReadonlyAccess; //Does the user have readonly access, usually because of license limitations
        public bool ManageTags;
        public string ServerVersion;
        public bool VersioningDisabled;
        public bool DeleteVersion;
        public bool EditVersionComment;
        public bool NARA;
        public bool UseSSL;
        public bool Email;
        public string WebDavServer;
        public bool HasRecyclebin;
        public int GroupWatermarkCount;
        public int TagWatermarkCount;
        public Dictionary<string, string> TagWatermarks;
        public int FastMetadataThreshold;
        public bool FastMetadataEnabled;
        public bool DocViewerRefreshEnabled;
        public int DocViewerRefreshPollingInterval;
        public string DocViewerRefreshMode;
        public bool FolderBrowserRefreshEnabled;
        public int FolderBrowserRefreshPollingInterval;
        public string FolderBrowserRefreshMode;
        public bool DpsOcrEnabled;
        public string SID;
        /// <summary>
        /// These defaults stay in place when the server version does not match the pattern; a match
        /// overwrites all four.
        /// </summary>
        public string ServerVersionInt = "9.1"; // For WA 8.2 SP2, value = "8.2"
        public string ServerVersionMajorVersion = "9";
        public string ServerVersionMinorVersion = "1";
        public string ServerVersionUpdateVersion = "0";
        public string RequestVerificationToken = "";

        /// <summary>The version of the web app's library, e.g. "9.1.0.0".</summary>
        public static string GetWebAccessVersion()
        {
            return typeof(LoginInfo).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Every value is read once here from live objects, so the instance is a snapshot and does
        /// not follow later changes on the server.
        /// </summary>
        public LoginInfo(Repository repo)
        {
            LFConnection conn = repo.Conn;
            LFDatabase db = repo.DB;
            LFDatabaseOptions dbOption = db.DatabaseOptions;
            LFServer server = repo.Server;
            // Feature rights come from the connection, so they reflect the connected user; the
            // HasFeature calls below ask the server for licensed features by their display names.
            this.Scan = conn.get_HasFeatureRight(Feature_Right.FRT_ELECTRONIC_DOCUMENT_CAPTURE);
            this.Import = conn.get_HasFeatureRight(Feature_Right.FRT_IMPORT);
            this.Search = conn.get_HasFeatureRight(Feature_Right.FRT_SEARCH);
            this.Print = conn.get_HasFeatureRight(Feature_Right.FRT_PRINT);
            this.Export = conn.get_HasFeatureRight(Feature_Right.FRT_EXPORT);
            this.EditText = conn.get_HasFeatureRight(Feature_Right.FRT_EDIT_TEXT);
            this.Move = conn.get_HasFeatureRight(Feature_Right.FRT_MOVE_OR_COPY);
            this.Process = conn.get_HasFeatureRight(Feature_Right.FRT_PROCESSOR);
            this.MoreInfo = conn.get_HasFeatureRight(Feature_Right.FRT_MORE_INFO);
            this.Delete = conn.get_HasFeatureRight(Feature_Right.FRT_DELETE);
            this.Migrate = conn.get_HasFeatureRight(Feature_Right.FRT_MIGRATION);
            this.DigitalSignatures = server.HasFeature("Digital Signature");
            this.DocuSign = server.HasFeature("DocuSign");
            this.ACL = conn.get_HasPrivilege(Privilege.PRV_ADMINISTER_SECURITY);
            this.Purge = conn.get_HasPrivilege(Privilege.PRV_PURGE_ENTRY);
            this.FilterExp = conn.get_HasPrivilege(Privilege.PRV_FILTER_EXPRESSIONS);
            this.Mapi = server.HasFeature("Mapi");
            this.ManageEntry = conn.get_HasPrivilege(Privilege.PRV_ADMINISTER_SECURITY);
            this.ManageRM = conn.get_HasPrivilege(Privilege.PRV_ADMINISTER_RECORDS_CENTER);
            this.HasRM = server.HasFeature("Records Management");
            this.User = conn.UserName;
            // Only the read-only license type sets this; every other license type leaves it false.
            this.ReadonlyAccess = conn.LicenseType == License_Type.LT_READ_ONLY;
            this.ManageTags = conn.get_HasPrivilege(Privilege.PRV_ADMINISTER_TAGS);
            this.ServerVersion = server.Version;
            this.VersioningDisabled = dbOption.VersionTrackingDisabled;
            this.DeleteVersion = conn.get_HasPrivilege(Privilege.PRV_DELETE_VERSION);
            this.EditVersionComment = conn.get_HasPrivilege(Privilege.PRV_EDIT_VERSION_COMMENTS);
            // Reading this option may throw; any exception counts as the option being off, so the
            // rest of the login data is still built.
            try
            {
                this.NARA = dbOption.TransferOrAccessionToNARA;
            }
            catch (Exception)
            {
                this.NARA = false;
            }
            this.UseSSL = conn.Secure;

            IConfiguration config = Configuration.GetConfiguration();
            MailSettings mailSeting = config.MailSettings;
            // Email is on when the settings are marked verified with "yes" in any letter case, or
            // when the host and reply address pass EmailHelper's check; either one is enough.
            this.Email = (mailSeting.Verified.Equals("yes", StringComparison.InvariantCultureIgnoreCase) || EmailHelper.IsValidMailSetings(mailSeting.Host, mailSeting.ReplyEmail));

            // WebDavServer is set only for the server's default database, compared
            // case-insensitively; for any other repository it stays null.
            if (string.Equals(repo.Name, server.DefaultDatabase, StringComparison.InvariantCultureIgnoreCase))
            {
                this.WebDavServer = server.Name;
            }
            this.HasRecyclebin = dbOption.UseRecycleBin;

            this.GroupWatermarkCount = conn.GetEffectiveWatermarks().Count;

            Dictionary<string, string> taggedWatermarks = new Dictionary<string, string>();
            ILFCollection tags = db.GetAllTags();
            // The tag collection is 1-based, so the loop runs from 1 to Count inclusive. Tags
            // without watermark text are skipped and each remaining tag is keyed by its ID as a
            // string, so 5 tags of which 2 have text give a TagWatermarkCount of 2.
            for (int t = 1; t <= tags.Count; t++)
            {
                LFTag tag = tags[t] as LFTag;
                if (!string.IsNullOrEmpty(tag.WatermarkText))
                {
                    taggedWatermarks[tag.ID.ToString()] = tag.WatermarkText;
                }
            }
            this.TagWatermarkCount = taggedWatermarks.Count;
            this.TagWatermarks = taggedWatermarks;
            
            this.FastMetadataThreshold = config.FastMetadataSettings.FastMetadataThreshold;
            this.FastMetadataEnabled = config.FastMetadataSettings.Enabled;
            this.DocViewerRefreshEnabled = config.DocViewerRefreshSettings.Enabled;
            this.DocViewerRefreshPollingInterval = config.DocViewerRefreshSettings.PollingInterval;
            this.DocViewerRefreshMode = config.DocViewerRefreshSettings.Mode;
            this.FolderBrowserRefreshEnabled = config.FolderBrowserRefreshSettings.Enabled;
            this.FolderBrowserRefreshPollingInterval = config.FolderBrowserRefreshSettings.PollingInterval;
            this.FolderBrowserRefreshMode = config.FolderBrowserRefreshSettings.Mode;
            this.DpsOcrEnabled = config.DistributedProcessingSettings.Enabled;
            this.SID = conn.SID;

            Match versionMatch = s_versionPattern.Match(this.ServerVersion, 0);
            if (versionMatch.Success)
            {
                this.ServerVersionMajorVersion = versionMatch.Groups[1].Value;
                this.ServerVersionMinorVersion = versionMatch.Groups[2].Value;
                this.ServerVersionUpdateVersion = versionMatch.Groups[3].Value;
                this.ServerVersionInt = string.Format("{0}.{1}", ServerVersionMajorVersion, ServerVersionMinorVersion);
            }
        }

        /// <summary>Whether the signed-in account has the associated apps (LaserApp) feature; only the cloud grants it.</summary>
        public bool HasLaserApp;

        /// <summary>The language of the date picker's calendar script (jquery.calendars-LANG.js); empty for its English default.</summary>
        public string DatePickerLanguage;
    }


    /// <summary>
    /// Static helpers only; they keep no state between calls.
    /// </summary>
    public class ConnectionData
    {
        public static Dictionary<string, LoginInfo> GetLoginInfo(ICollection<Repository> repositories, bool checkLoggedin)
        {
            Dictionary<string, LoginInfo> login = new Dictionary<string, LoginInfo>();
            foreach (Repository repo in repositories)
            {
                // With checkLoggedin false every repository is included; with true, only those
                // ConnectionManager reports as logged in. Repositories that share a name overwrite
                // each other, and the last one wins.
                if (checkLoggedin == false || ConnectionManager.IsLoggedIn(repo))
                {
                    login[repo.Name] = new LoginInfo(repo);
                }
            }

            return login;
        }

        public static Dictionary<string, LoginInfo> GetLoginInfo(ICollection<Repository> repositories)
        {
            return GetLoginInfo(repositories, false);
        }

        /// <summary>
        /// Defaults to including every repository, whether logged in or not.
        /// </summary>
        public static string GetLoginInfoJSON(ICollection<Repository> repositories)
        {
            return GetLoginInfoJSON(repositories, false);
        }

        /// <summary>
        /// JavaScriptSerializer writes one JSON object keyed by repository name, and each value
        /// holds LoginInfo's public instance fields; the static version pattern is not part of it.
        /// </summary>
        public static string GetLoginInfoJSON(ICollection<Repository> repositories, bool checkLoggedIn)
        {
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            return serializer.Serialize(GetLoginInfo(repositories, checkLoggedIn));
        }
        
        /// <summary>
        /// Get JSON string of our VolumeSecurityObjects for this user for this DB
        /// This is for the purpose of showing the security overlay and icons in volume mode.  This
        /// method is not used to pass the security overlay information of specific entries, as
        /// this overlay is genereated by the GetCurrentFolder function that is called AJAX-style
        /// from within the browser, and passed to the client seperately.
        /// </summary>
        public static string GetVolumeRightsJSON(LFDatabase db)
        {
            ILFCollection volumes = db.GetAllVolumesEx2(Volume_Listing_Type.VLT_VOLUME, Volume_Property.VPP_SQL_NAME);
            List<int> volumeIds = new List<int>();
            // The counter starts at 1 and is raised after each add, so it reaches 26 right after
            // the 25th ID and the loop stops. A database with 40 volumes therefore sends rights
            // for its first 25 only.
            int volumesCounter = 1;
            for (int vCount = 1; vCount <= volumes.Count; vCount++)
            {
                LFVolume vol = volumes[vCount] as LFVolume;
                volumeIds.Add(vol.ID);
                //Restrict the number of volumes we're demanding security for to 25, to keep from hitting the 40k SQL limit
                if (++volumesCounter > 25)
                {
                    break;
                }
            }
            //Gets all the security objects at one time
            VolumeSecurityObject[] volObjects = SecurityUtil.CalculateVolumeSecurity(volumeIds.ToArray(), db.Name);

            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            Dictionary<string, VolumeSecurityObject> volumeDictionary = new Dictionary<string, VolumeSecurityObject>();
            // Pairing is by position: volObjects[i] is stored as the security of volumeIds[i], so
            // the result must be in the same order as the IDs, and a shorter array makes the
            // indexer throw.
            for (int i = 0; i < volumeIds.Count; i++)
            {
                volumeDictionary[volumeIds[i].ToString()] = volObjects[i];
            }
            return serializer.Serialize(volumeDictionary);
        }

        /// <summary>The same for repositories on the newer API: each is read through its connection on the older one.</summary>
        public static Dictionary<string, LoginInfo> GetLoginInfo(ICollection<WARepository> repositories, bool checkLoggedin = false)
        {
            // Each newer repository is wrapped by building an older Repository from its Database,
            // then the list goes to the first overload; the optional flag defaults to including
            // every repository.
            return GetLoginInfo(repositories.Select(repo => new Repository(repo.Database)).ToList(), checkLoggedin);
        }
    }
}
