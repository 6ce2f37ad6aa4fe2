/*
 * Backs the repository side of the web client: logging in and reporting what the signed-in user
 * may do, changing the password, and listing and administering storage volumes. Every method finds
 * the repository by name in the caller's ASP.NET session through ConnectionManager, and Login is
 * the method that opens and logs in a repository there. Volume changes follow one pattern: load
 * each volume by id, change one setting, save it, then reset the repository's volume cache once
 * after the loop. Errors leave through ErrorHandler.Standardize, except the translated password
 * errors in ChangePassword.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Diagnostics;
using System.Data;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess;
using Contracts.WebAccess;
using Obnevio.DocumentServices;
using ObnevioObject = Obnevio.RepositoryAccess.ObnevioObject;
using Session = Obnevio.RepositoryAccess.Session;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Session state is requested read-only through IReadOnlySessionState. The two nested classes
    /// are plain data shapes exchanged with the client.
    /// </summary>
    public class RepositoryService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IRepositoryService
    {
        /// <summary>
        /// Holds the volume settings posted by the client for CreateNewVolume. rolloverUnit carries
        /// a VolumeRolloverUnit value as an int, and rolloverPeriod is only used for logical
        /// volumes whose unit is not None. isPermanent is stored as the volume's write-once flag.
        /// </summary>
        public class VolumeCreationData
        {
            public string name;
            public string fixedPath;
            public string removablePath;
            public bool isImageFixed;
            public bool isTextFixed;
            public bool isEDocFixed;
            public bool isPermanent;
            public bool isDataChecksummed;
            public long maximumSize;
            public string volumeType;
            public int rolloverUnit;
            public int rolloverPeriod;
        }
        /// <summary>
        /// One row per volume, returned by GetVolumesForManagement. Several fields use
        /// client-facing names for differently named VolumeInfo properties: isChecksumEnabled comes
        /// from IsDataChecksummed, isSecured from IsLocked, isDisabled from IsOffline and
        /// isPermanent from IsWriteOnce.
        /// </summary>
        public class VolumeListingData
        {
            public int id;
            public string name;
            public bool isReadOnly;
            public bool isEncrypted;
            public bool isChecksumEnabled;
            public bool isSecured;
            public bool isDisabled;
            public bool isPermanent;
            public VolumeType volumeType;
            /// <summary>
            /// Arguments are assigned in the order given, so callers must pass them in field order.
            /// The seven bool parameters can be swapped without any compile error.
            /// </summary>
            public VolumeListingData(int newId, string newName, bool newIsReadOnly, bool newIsEncrypted, bool newIsChecksumEnabled,
                bool newIsSecured, bool newIsDisabled, bool newIsPermanent, VolumeType newVolumeType)
            {
                id = newId;
                name = newName;
                isReadOnly = newIsReadOnly;
                isEncrypted = newIsEncrypted;
                isChecksumEnabled = newIsChecksumEnabled;
                isSecured = newIsSecured;
                isDisabled = newIsDisabled;
                isPermanent = newIsPermanent;
                volumeType = newVolumeType;
            }
        }
        /// <summary>
        /// When the credentials are refused, returns a result with LoggedIn false and no rights
        /// filled in. An exception from the connection or login step is standardized and thrown
        /// instead.
        /// </summary>
        [WAWebMethod]
        public RepoLoginResult Login(string repoName, string username, string password)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                RepoLoginResult loginResult = new RepoLoginResult();
                ConnectionManager cm = ConnectionManager.GetConnectionManager(context.Session);
                // This is a fresh repository object that is connected but not yet logged in.
                // LoginCredentials works on it and also receives the current request and response.
                WARepository connectedUnLoggedInRepo = cm.GetNewRepositoryByName(repoName);
                // attempt to login into the repository and if it succeeds, get the connected logged in repostiory
                if (cm.LoginCredentials(connectedUnLoggedInRepo, username, password, HttpContext.Current.Request, HttpContext.Current.Response))
                {
                    // After a successful login, the logged-in repository is fetched again by name.
                    // All rights below are read from its session, not from the object passed to
                    // LoginCredentials.
                    WARepository wr = cm.GetRepositoryByName(repoName, false);
                    ISession session = wr.Session;
                    IRepositoryOptions repOptions = wr.RepositoryOptions;
                    Dictionary<string, object> featureRights = new Dictionary<string, object>();
                    // Each key is a flag name the client reads, and each value is the bool from
                    // HasAnyFeatureRights for the matching right.
                    featureRights["Scan"] = session.HasAnyFeatureRights(FeatureRights.Scan);
                    featureRights["Import"] = session.HasAnyFeatureRights(FeatureRights.Import);
                    featureRights["Search"] = session.HasAnyFeatureRights(FeatureRights.Search);
                    // The print flag depends on the operation mode: in Browse mode it checks
                    // FeatureRights.Print, and in any other mode it checks
                    // FeatureRights.PrintImage.
                    featureRights["Print"] = session.HasAnyFeatureRights(OperationMode.Mode == Mode.Browse ? FeatureRights.Print : FeatureRights.PrintImage);
                    featureRights["Export"] = session.HasAnyFeatureRights(FeatureRights.Export);
                    featureRights["EditText"] = session.HasAnyFeatureRights(FeatureRights.EditText);
                    featureRights["Move"] = session.HasAnyFeatureRights(FeatureRights.Move);
                    featureRights["Process"] = session.HasAnyFeatureRights(FeatureRights.Processing);
                    featureRights["MoreInfo"] = session.HasAnyFeatureRights(FeatureRights.MoreInfo);
                    featureRights["Delete"] = session.HasAnyFeatureRights(FeatureRights.Delete);
                    featureRights["Migrate"] = session.HasAnyFeatureRights(FeatureRights.Migrate);
                    // Privileges are reported the same way, keyed by short client-side names such
                    // as ACL and Purge.
                    Dictionary<string, object> privileges = new Dictionary<string, object>();
                    privileges["ACL"] = session.HasAnyPrivileges(Privileges.WebAccessAclAccess);
                    privileges["Purge"] = session.HasAnyPrivileges(Privileges.WebAccessPurge);
                    privileges["FilterExp"] = session.HasAnyPrivileges(Privileges.WebAccessPermanentFilter);
                    privileges["ManageRM"] = session.HasAnyPrivileges(Privileges.WebAccessRetentionEnabled);
                    privileges["ManageTags"] = session.HasAnyPrivileges(Privileges.WebAccessTagManagement);
                    privileges["DeleteVersion"] = session.HasAnyPrivileges(Privileges.WebAccessDeleteVersion);
                    privileges["EditVersionComment"] = session.HasAnyPrivileges(Privileges.WebAccessEditVersionComment);
                    // ServerFeatures and, further down, ConnectionOptions are built from the
                    // logged-in repository and sent to the client as whole objects.
                    ServerFeatures serverFeatures = new ServerFeatures(wr.Server);
                    Dictionary<string, object> databaseOptions = new Dictionary<string, object>();
                    databaseOptions["NARA"] = repOptions.TransferOrAccessionToNARA;
                    // WebDavServer starts empty and only gets the server name when this repository
                    // is the server's default one, compared case-insensitively. For example, a
                    // repository named "Main" with default "main" yields the server name, while
                    // any other repository keeps the empty string.
                    databaseOptions["WebDavServer"] = "";
                    if (String.Equals(wr.Name, wr.Server.DefaultRepository, StringComparison.InvariantCultureIgnoreCase))
                    {
                        databaseOptions["WebDavServer"] = wr.Server.Name;
                    }
                    databaseOptions["HasRecyclebin"] = repOptions.UseRecycleBin;
                    // GetWatermarks is only enumerated when the repository reports watermarks.
                    // Otherwise the count is 0 and the session is not asked.
                    databaseOptions["GroupWatermarkCount"] = wr.HasWatermarks ? System.Linq.Enumerable.Count(session.GetWatermarks()) : 0;
                    ConnectionOptions connectionOptions = new ConnectionOptions(wr);
                    Dictionary<string, object> webAccessOptions = new Dictionary<string, object>();
                    MailSettings mailSettings = WAConfigHelper.GetConfiguration().MailSettings;
                    // SMTP counts as configured when StringUtil.IsYesTrueOrOne accepts the
                    // Verified setting, or else when the host and reply address pass EmailHelper's
                    // check. The second test is skipped once the first is true.
                    webAccessOptions["SmtpConfigured"] = (StringUtil.IsYesTrueOrOne(mailSettings.Verified) || EmailHelper.IsValidMailSetings(mailSettings.Host, mailSettings.ReplyEmail));

                    loginResult.curUserFeatureRights = featureRights;
                    loginResult.curUserPrivileges = privileges;
                    loginResult.curConnOptions = connectionOptions;
                    loginResult.serverFeatures = serverFeatures;
                    loginResult.databaseOptions = databaseOptions;
                    loginResult.webAccessOptions = webAccessOptions;
                    // All six result fields are filled only on this successful path.
                    loginResult.LoggedIn = true;
                }
                else
                {
                    loginResult.LoggedIn = false;
                }
                return loginResult;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }

        }

        /// <summary>
        /// Checks the new password pair locally, proves the old password with a separate test
        /// connection, then changes and saves it on the session's repository. Both the attempt and
        /// the success are logged at Critical level with repository and user name.
        /// </summary>
        [WAWebMethod]
        public bool ChangePassword(string repoName, string oldPassword, string newPassword, string confirmPassword,
            string userName)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                // This check runs before any repository call, so a mismatch is reported through
                // ErrorHandler.Standardize without reaching the repository.
                if (newPassword != confirmPassword)
                {
                    throw new Exception(StringTable.GetString("PASSWORD_DO_NOT_MATCH_ERROR"));
                }

                ISession session = ConnectionManager.GetRepositoryHelper(context.Session, repoName).Session;
                // are the credentials valid?
                ConnectionManager.TestConnection(session.Repository, userName, oldPassword, session.IsSecure); // only called for side effects
                //Previous throws Exception if connection couldn't be made
                Logger.LogMessage(Logger.LogLevel.Critical, "Change password attempt. Repository: {0} User name: {1}", repoName, userName);
                // Runs only if TestConnection did not throw, so a rejected old password for
                // userName stops the change before the session is touched.
                session.ChangePassword(oldPassword, newPassword);
                // Save persists the change, and the success line is logged only after it returns.
                session.Save();
                Logger.LogMessage(Logger.LogLevel.Critical, "Change password successful. Repository: {0} User name: {1}", repoName, userName);
                return true;
            }
            catch (ObnevioRepositoryException exc)
            {
                // The listed repository error codes are replaced by localized messages from
                // StringTable. An exception thrown inside one catch clause is not caught by a
                // later catch of the same try, so these throws skip ErrorHandler.Standardize.
                switch (exc.ErrorCode)
                {
                    case 9157:
                        throw new Exception(StringTable.GetString("PASSWORD_USERNAME_CONTAINED_ERROR"));

                    case 9158:
                        throw new Exception(StringTable.GetString("PASSWORD_MINIMUM_LENGTH_EXCEPTION_ERROR"));

                    case 9027:
                        throw new Exception(StringTable.GetString("PASSWORD_SIMPLE_ERROR"));

                    case 9113:
                        throw new Exception(StringTable.GetString("PASSWORD_PREVIOUSLY_USED_ERROR"));

                    case 9010:
                        throw new Exception(StringTable.GetString("OLD_PASSWORD_IS_INCORRECT_ERROR"));

                    // Any other repository error code is rethrown as is, also without passing
                    // through ErrorHandler.Standardize.
                    default:
                        throw exc;
                }
            }
            catch (Exception ex)
            {
                // Reached for every other exception, including the mismatch exception thrown
                // above.
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns one dictionary per volume with only "name" and "id" keys, in the order the
        /// volume cache yields them. A repository with no volumes gives an empty array.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object>[] GetVolumesForSearch(string repoName)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                // Only want volumes with read access, so don't include volume edit priv in request.
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // User settings are loaded through the settings cache before the volume list is
                // taken from the volume cache.
                wr.SettingsCache.GetUserSettings(wr, true);
                List<VolumeInfo> volumes = wr.VolumeCache.GetAllVolumes(wr);
                List<Dictionary<string, object>> volumesForSearch = new List<Dictionary<string, object>>();
                foreach (VolumeInfo volumeInfo in volumes)
                {
                    Dictionary<string, object> volume = new Dictionary<string, object>();
                    volume["name"] = volumeInfo.Name;
                    volume["id"] = volumeInfo.Id;
                    volumesForSearch.Add(volume);
                }
                return volumesForSearch.ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Reads volumes directly from Volume.EnumAll on the session instead of from the volume
        /// cache, and returns the full set of status flags for each one.
        /// </summary>
        [WAWebMethod]
        public VolumeListingData[] GetVolumesForManagement(string repoName)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                VolumeInfoReader volumeReader = Volume.EnumAll(wr.Session);
                List<VolumeListingData> volumes = new List<VolumeListingData>();
                foreach (VolumeInfo vol in volumeReader)
                {
                    VolumeListingData vlVol = new VolumeListingData(
                        vol.Id,
                        vol.Name,
                        vol.IsReadOnly,
                        vol.IsEncrypted,
                        vol.IsDataChecksummed,
                        vol.IsLocked,
                        vol.IsOffline,
                        vol.IsWriteOnce,
                        vol.VolumeType);
                    volumes.Add(vlVol);
                }
                return volumes.ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Deletes the volumes one by one in array order. If a delete throws, volumes earlier in
        /// the array stay deleted, the rest are not attempted and the cache reset is skipped. An
        /// empty array deletes nothing but still resets the cache.
        /// </summary>
        [WAWebMethod]
        public void DeleteVolumes(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    Volume.Delete(volumeId, wr.Session);
                }
                // The cache is reset once, after every volume has been handled, rather than once
                // per volume.
                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Loads each volume by id, sets IsReadOnly and saves it before moving on. Every volume
        /// setter below uses the same load, change, save loop, the same single cache reset and the
        /// same partial-failure behavior as DeleteVolumes.
        /// </summary>
        [WAWebMethod]
        public void SetVolumesReadOnly(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.IsReadOnly = true;
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Works like SetVolumesReadOnly but clears IsReadOnly.
        /// </summary>
        [WAWebMethod]
        public void SetVolumesReadWrite(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo volumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    volumeInfo.IsReadOnly = false;
                    ((ObnevioObject)volumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Marks volumes offline, which GetVolumesForManagement reports as isDisabled.
        /// </summary>
        [WAWebMethod]
        public void SetVolumesDisabled(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.IsOffline = true;
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Clears IsOffline, which undoes SetVolumesDisabled.
        /// </summary>
        [WAWebMethod]
        public void SetVolumesEnabled(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.IsOffline = false;
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Sets IsWriteOnce, which GetVolumesForManagement reports as isPermanent. No method in
        /// this class clears it again.
        /// </summary>
        [WAWebMethod]
        public void SetVolumesPermanent(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.IsWriteOnce = true;
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Turns on IsDataChecksummed for each volume. DisableVolumeChecksums is its inverse.
        /// </summary>
        [WAWebMethod]
        public void EnableVolumeChecksums(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.IsDataChecksummed = true;
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void DisableVolumeChecksums(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.IsDataChecksummed = false;
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Calls Relock on each volume and saves it. GetVolumesForManagement shows the locked state
        /// as isSecured.
        /// </summary>
        [WAWebMethod]
        public void LockVolume(string repoName, int[] volumeIds)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.Relock();
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// The same pwd is passed to Unlock for every volume in the array.
        /// </summary>
        [WAWebMethod]
        public void UnlockVolume(string repoName, int[] volumeIds, string pwd)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.Unlock(pwd);
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Clears IsCompressed on each volume and saves it.
        /// </summary>
        [WAWebMethod]
        public void DecompressVolume(string repoName, int[] volumeIds, string pwd)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                foreach (int volumeId in volumeIds)
                {
                    VolumeInfo oVolumeInfo = Volume.GetInfo(volumeId, wr.Session);
                    oVolumeInfo.IsCompressed = false;
                    ((ObnevioObject)oVolumeInfo).Save();
                }

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }

        }

        /// <param name="volumeData">Javascript object with volume info</param>
        [WAWebMethod]
        public void CreateNewVolume(string repoName, VolumeCreationData volumeData)
        {
            // Builds a VolumeInfo from the posted data and binds it to the repository session. It
            // then saves it as a new volume and resets the volume cache.
            try
            {
                CallTracer _ct = CallTracer.GetCallTracer();
                _ct.TraceMethod(null);

                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                VolumeInfo vol = new VolumeInfo();

                // The session is set before the other properties. It is cast to the concrete
                // Session type that VolumeInfo.Session takes.
                vol.Session = (Session)wr.Session;

                vol.Name = volumeData.name;
                vol.FixedPath = volumeData.fixedPath;
                vol.RemovablePath = volumeData.removablePath;
                vol.IsImageFixed = volumeData.isImageFixed;
                vol.IsTextFixed = volumeData.isTextFixed;
                vol.IsEDocFixed = volumeData.isEDocFixed;
                vol.MaximumSize = volumeData.maximumSize;
                vol.IsWriteOnce = volumeData.isPermanent;
                // Only the exact, case-sensitive string "logical" gives a logical volume. Any
                // other value, including null or "Logical", gives a physical volume.
                if (volumeData.volumeType == "logical")
                {
                    vol.VolumeType = VolumeType.LogicalVolume;
                }
                else
                {
                    vol.VolumeType = VolumeType.PhysicalVolume;
                }
                // The unit is set for both volume types, and the cast keeps whatever int the
                // client sent.
                vol.RolloverUnit = (VolumeRolloverUnit)volumeData.rolloverUnit;
                // A rollover period and base date are only set for logical volumes whose unit is
                // not None. For example, a logical volume with unit None keeps VolumeInfo's own
                // period even if the client sent a period.
                if (volumeData.volumeType == "logical" && volumeData.rolloverUnit != (int)VolumeRolloverUnit.None)
                {
                    vol.RolloverPeriod = volumeData.rolloverPeriod;
                    // The rollover base date is today's local date with no time part, which is the
                    // day the volume is created.
                    vol.RolloverBaseDate = DateTime.Today;
                }
                vol.IsDataChecksummed = volumeData.isDataChecksummed;

                // Save writes the new volume, and the cache is reset only if Save returns without
                // throwing.
                vol.Save();

                wr.ResetVolumeCache();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
    }
}
