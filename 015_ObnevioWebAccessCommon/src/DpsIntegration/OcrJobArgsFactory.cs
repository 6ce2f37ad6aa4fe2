/*
 * Builds the OcrJobArgs that describe an OCR job for the distributed processing service. The
 * constructor fixes the client application name and the host name. It also turns the user's OCR
 * settings into an OcrEngineOptions held in a field, which UpdateOcrEngineOptions can replace
 * later. Each CreateOcrJobArgs call builds a frame from those values plus connection arguments for
 * the given repository connection, including a newly issued delegated access token. It then adds
 * the parsed entry ids, optionally limited to a page range.
 */
using Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface;
using LFSO91Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Diagnostics;
using System.Reflection;
using DpsUtil = Obnevio.DistributedProcessing.Common;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common.DccIntegration
{
    public class OcrJobArgsFactory
    {
        #region private fields
        private OcrEngineOptions ocrEngineOptions;
        private string clientApplicationName;
        private string clientApplicationHostName;
        #endregion

        /// <summary>
        /// The constructor loads the user ocr settings from reg, an example "userSettings/user/first0/ocr/decolumnize".
        /// It creates an OcrEngineOptions object with these user settings
        /// </summary>
        /// <param name="userSettings"></param>
        public OcrJobArgsFactory(UserSettings.UserSettings userSettings)
        {
            // The version text comes from the registry lookup in LFSOVersion, so the name is "Web
            // Access " followed by either a file version or, when that lookup fails, a timestamp.
            this.clientApplicationName = String.Format("Web Access {0}", this.LFSOVersion);
            this.clientApplicationHostName = Dns.GetHostName();
            ocrEngineOptions = GenerateOcrEngine(userSettings);
        }
       
        /// <summary>
        /// Finds the COM server DLL registered for LFSO91.Application and returns its file version.
        /// The default value of HKCR\LFSO91.Application\CLSID gives the class id, and the default
        /// value of HKCR\CLSID\{that id}\InProcServer32 gives the DLL path.
        /// </summary>
        protected string LFSOVersion
        {
            get
            {
                try
                {
                    Microsoft.Win32.RegistryKey baseKey;
                    baseKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("LFSO91.Application");
                    baseKey = baseKey.OpenSubKey("CLSID");
                    string CLSID = baseKey.GetValue("").ToString();

                    // Now that we have our class id, look in HKCR/CLSID/{same class id} to find its InProcServer32 key.
                    baseKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID");
                    baseKey = baseKey.OpenSubKey(CLSID);
                    baseKey = baseKey.OpenSubKey("InProcServer32");
                    string remoteAdminPath = baseKey.GetValue("").ToString();

                    return FileVersionInfo.GetVersionInfo(remoteAdminPath).FileVersion;
                }
                catch(Exception)
                {
                    // Any failure above, such as a missing key that leaves baseKey null, falls
                    // back to the last write time of the assembly that defines LFApplication,
                    // formatted by DateTime.ToString with the current culture.
                    Assembly lfsoassem = Assembly.GetAssembly(typeof(LFApplication));
                    string fileModifiedDate = System.IO.File.GetLastWriteTime(lfsoassem.Location).ToString();

                    return fileModifiedDate;
                }
            }
        }


        /// <summary>
        /// Rebuilds the options from new settings for job args built after this call. Like the
        /// constructor, it throws ArgumentException when Ocr_Optimization is not 0, 1 or 2; the
        /// throw happens before the assignment, so the previous options stay in place.
        /// </summary>
        public void UpdateOcrEngineOptions(UserSettings.UserSettings userSettings)
        {
            ocrEngineOptions = GenerateOcrEngine(userSettings);
        }

        /// <summary>
        /// This method creates an OcrEngineOptions based on the user settings and ocr capabilities
        /// decolumnize, language, skippage, autoorient
        /// </summary>
        /// <param name="userSettings"></param>
        /// <returns></returns>
        private OcrEngineOptions GenerateOcrEngine(UserSettings.UserSettings userSettings)
        {
            // AutoOrient is on only when image enhancement and rotation are both on and the
            // rotation type is 0; in every case the rotation type is also passed as a degree
            // count. Line-removal character protection is on only for setting value 1, and entries
            // in subfolders are never included.
            OcrEngineOptions ocr = new OcrEngineOptions
            {
                Decolumnize = userSettings.Ocr_Decolumnize,
                LanguageTag = userSettings.Ocr_Language,
                OptimizationMode = DpsUtilities.GetOCROptimizationMode(userSettings.Ocr_Optimization),
                AutoOrient = userSettings.Ocr_PerformImageEnhancement && userSettings.Ocr_RotateImage && userSettings.Ocr_RotationType == 0,
                OcrEntriesInSubFolders = false,
                PerformImageCleanup = userSettings.Ocr_PerformImageEnhancement,
                ImageCleanupOptions = new ImageCleanupOptions
                {
                    Deskew = userSettings.Ocr_Deskew,
                    Despeckle = userSettings.Ocr_Despeckle,
                    HorizontalLineRemoval = userSettings.Ocr_HorizLineRemoval,
                    VerticalLineRemoval = userSettings.Ocr_VertLineRemoval,
                    LineRemovalCharProtection = (userSettings.Ocr_LineRemovalCharProtection == 1), //lfsocr mode REMOVE_ONLY_EXPOSED = 0, DISCONNECT_CHARACTERS = 1
                    Rotate = userSettings.Ocr_RotateImage,
                    RotationAmountInDegrees = (int)userSettings.Ocr_RotationType,
                    SpeckleSizeInPixels = userSettings.Ocr_SpeckleSize
                }
            };
            return ocr;
        }
        #region public methods

        /// <summary>
        /// Runs ocr on the specified entry id
        /// </summary>
        /// <param name="entryIds"></param>
        /// <param name="lfConnection"></param>
        /// <returns></returns>
        public OcrJobArgs CreateOcrJobArgs(string entryIds, LFConnection lfConnection)
        {
            // Entry ids use the comma and dash syntax of DpsUtilities.ExpandRange, so "4,7-9" adds
            // entries 4, 7, 8 and 9 with no page limit; malformed text throws FormatException from
            // there.
            OcrJobArgs ocrJobArgs = CreateJobArgsFrame(lfConnection);
            ocrJobArgs.AddEntry(DpsUtilities.ExpandRange(entryIds));
            return ocrJobArgs;
        }

        public OcrJobArgs CreateOcrJobArgs(string entryIds, string pageRange, LFConnection lfConnection)
        {
            OcrJobArgs ocrJobArgs = CreateJobArgsFrame(lfConnection);
            Obnevio.DistributedProcessing.Common.Collections.PageNumberRange pageNumberRange = null;
            // When the page range text parses, every expanded entry id gets that same page range.
            bool success = Obnevio.DistributedProcessing.Common.Collections.PageNumberRange.TryParse(pageRange, true, out pageNumberRange);
            if (success)
            {
                List<int> parsedEntryId = DpsUtilities.ExpandRange(entryIds);
                foreach (int id in parsedEntryId)
                {
                    ocrJobArgs.AddEntry(id, pageNumberRange);
                }
            }
            else
            {
                // An unparsable page range does not fail the call: the frame built above is
                // dropped and the job covers all pages of each entry.
                ocrJobArgs = CreateOcrJobArgs(entryIds, lfConnection);
            }
            return ocrJobArgs;
        }
        #endregion

        /// <summary>
        /// Creates an OcrJobArgs object to be used in the OCR process.
        /// </summary>
        private OcrJobArgs CreateJobArgsFrame(LFConnection lfConnection)
        {
            // Every frame gets the factory's application name, host name and current engine
            // options; only the connection arguments are built per call.
            OcrJobArgs ocrJobArgs = new OcrJobArgs
            {
                ClientApplicationName = clientApplicationName,
                ClientApplicationHostName = clientApplicationHostName,
                OcrEngineOptions = ocrEngineOptions,
                LfsConnectionArgs = CreateConnectionInfo(lfConnection)
            };
            return ocrJobArgs;
        }

        private LfsConnectionArgs CreateConnectionInfo(LFConnection lfConnection)
        {
            LfsConnectionArgs lfsConnectionArgs = new LfsConnectionArgs();

            // The delegated token lasts 24 hours from now in UTC on a secure connection and 2
            // hours otherwise.
            DateTime expiration = DateTime.UtcNow;
            if (lfConnection.Secure)
            {
                expiration = expiration.AddHours(24);
            }
            else
            {
                expiration = expiration.AddHours(2);
            }
            // The token comes back as a string array; its first element is used as the user name
            // and its second as the password.
            string[] delegatedToken = lfConnection.GetDelegatedAccessToken(expiration, 0, -1, false) as string[];
            lfsConnectionArgs.ServerHostName = lfConnection.Database.Server.Name;
            lfsConnectionArgs.RepositoryName = lfConnection.DatabaseName;
            lfsConnectionArgs.DelegatedAccessTokenUserName = delegatedToken[0];
            lfsConnectionArgs.DelegatedAccessTokenPassword = delegatedToken[1];
            // Both the listening port and the SSL port of the server are copied into the
            // arguments.
            lfsConnectionArgs.Port = lfConnection.Database.Server.ListeningPort;
            lfsConnectionArgs.SecurePort = lfConnection.Database.Server.SSLPort;
            return lfsConnectionArgs;
        }
    }
}
