/*
 * Loads the web access entry from the license file in the install directory exactly once, through
 * a private constructor that GetLicense invokes and caches in a static field. The constructor
 * checks product id, minimum version, beta status, host fingerprint and hardware id, and either
 * stores the entry or throws LicenseException, so later members may assume m_licenseObj is set.
 * The CheckConnection overloads then test a server serial against licensed connections.
 * HasLanguage and FindDefaultLanguage decide which UI languages the license allows, with
 * HasLanguage answers cached per input string under a reader-writer lock. The remaining properties
 * pass license fields straight through.
 */
using System;
using ApplicationException = System.ApplicationException;
using COMException = System.Runtime.InteropServices.COMException;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System.Threading;
using System.Globalization;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// An instance exists only after all constructor checks have passed, and GetLicense is its only
    /// creator.
    /// </summary>
    public sealed class License
    {
        /// <summary>
        /// Stays null until the last line of a successful constructor run; every other member reads
        /// from it.
        /// </summary>
        private Obnevio.LfLicense.Application m_licenseObj = null;

        /// <summary>
        /// The constructor uses this id to select the first matching application entry in the
        /// license file.
        /// </summary>
        private const int WEBACCESS_PRODUCT_ID = 30;
        /// <summary>
        /// With the minor version below, 9.0 fails while 9.1, 9.7 and 10.0 pass; a higher major
        /// version ignores the minor version.
        /// </summary>
        private const int REQUIRED_MAJOR_VERSION = 9;
        private const int REQUIRED_MINOR_VERSION = 1;
        /// <summary>
        /// A constant false here, so a license carrying the "Beta" feature is always rejected.
        /// </summary>
        private const bool IS_BETA_BUILD = false;

        /// <summary>
        /// Caches HasLanguage results by the exact input string with a case-sensitive comparer, so
        /// "de-DE" and "de-de" are cached separately.
        /// </summary>
        private readonly Dictionary<string, bool> m_langCache = new Dictionary<string, bool>();
        /// <summary>
        /// Protects m_langCache only.
        /// </summary>
        private readonly ReaderWriterLockSlim m_cacheLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Assigned only by GetLicense, and only after the constructor has returned normally.
        /// </summary>
        private static License s_lic = null;

        private License()
        {
            //find license file and try to read it
            string installPath = Configuration.GetInstallPath();

            try
            {
                // The file is read from the install path, and reader failures are mapped to
                // LicenseException at the end of the constructor.
                LfLicense.ApplicationLicense licenseObj = LfLicense.LfLicenseReader.ReadApplicationLicense(Path.Combine(installPath, "LF.licx"));
                licenseObj.SuppressRegistrationCheck = true; //Average Joes will not be validating against the license server.

                //find the Web Access license
                LfLicense.Application target_lic = null;
                // Stops at the first entry with the web access product id; later duplicates are
                // ignored.
                foreach (LfLicense.Application lic in licenseObj.Applications)
                {
                    if (lic.ProductID == WEBACCESS_PRODUCT_ID)
                    {
                        target_lic = lic;
                        break;
                    }
                }

                if (target_lic == null)
                {
                    throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("UNABLE_TO_LOCATE_A_LICENSE_FILE_FOR_WEB_ACCESS"));
                }

                //Validate the version number.
                //The Web Access requires a license (LF.licx) with version 9.1 or higher.
                if (!this.CheckVersion(target_lic.Version))
                {
                    // The required version in the message is composed from the constants as "9.1".
                    throw new LicenseException(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("LICENSE_FILE_INCORRECT_VERSION"), REQUIRED_MAJOR_VERSION.ToString() + "." + REQUIRED_MINOR_VERSION.ToString()));
                }

                //Validate the license features.
                List<string> fts = target_lic.Features;
                // The List.Contains test is case-sensitive, so a feature spelled "beta" would not
                // count here.
                bool isBetaLicense = fts != null && fts.Contains("Beta");
                if (IS_BETA_BUILD)
                {
                    //See requirements BR 22935.
                    //If this is a beta build, the license MUST match the "Beta" feature set.
                    if (!isBetaLicense)
                    {
                        throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("BETA_LICENSE_REQUIRED"));
                    }
                }
                else
                {
                    //If this is not a non-beta build, the license MAY NOT match the beta feature set.
                    if (isBetaLicense)
                    {
                        throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("BETA_LICENSE_NOT_ALLOWED"));
                    }
                }

                //Validate the host fingerprint.
                List<int> checks_to_perfom = new List<int>();
                // Both host checks are requested together, passed as integer codes to Validate.
                checks_to_perfom.Add((int)LfLicense.LicenseValidationCheckType.Fingerprint);
                checks_to_perfom.Add((int)LfLicense.LicenseValidationCheckType.HardwareId);
                // Only the two error codes tested below stop construction; any other result lets
                // it continue.
                LfLicense.ValidationErrorCode validation_error = licenseObj.Validate(target_lic, checks_to_perfom);

                if (validation_error == LfLicense.ValidationErrorCode.ApplicationFingerprintMatchError)
                {
                    throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("LICENSE_FILE_MISMATCHED_HOST_FINGERPRINT"));
                }

                if (validation_error == LfLicense.ValidationErrorCode.ApplicationLicenseExpiredError)
                {
                    throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("YOUR_LICENSE_HAS_EXPIRED"));
                }

                // Setting the field last means a failed check never leaves a partly validated
                // entry in place.
                m_licenseObj = target_lic;
            }
            catch (LfLicense.InvalidLicenseException le)
            {
                // Rethrown as LicenseException with the reader's message, so callers catch a
                // single exception type.
                throw new LicenseException(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("INVALID_LICENSE_EXCEPTION"), le.Message));
            }
            catch (LfLicense.LicenseReaderException le)
            {
                // Same wrapping as above, for failures raised while reading the license file.
                throw new LicenseException(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("LICENSE_READER_EXCEPTION"), le.Message));
            }
            catch (COMException ce)
            {
                // The message includes the install path, fetched again, followed by the
                // standardized COM error text.
                throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("UNABLE_TO_FIND_LICENSE_FILE_FOR_WEB_ACCESS_IN_LOCATION_PROMPT") + " "
                    + Obnevio.WebAccess.Common.Configuration.GetInstallPath() + ".  " + Obnevio.WebAccess.Resources.StringTable.GetString("ORIGINAL_ERROR_PROMPT") + " " + ErrorHandler.Standardize(ce).Message);
            }
        }

        /// <summary>
        /// Parses only the first two dot-separated parts as integers. For example, "9.0" returns
        /// false and "9.1.4" returns true. A string with a single part makes the indexing throw.
        /// </summary>
        private bool CheckVersion(string versionString)
        {
            string[] version_parts = versionString.Split('.');

            int current_major_version = Int32.Parse(version_parts[0]);
            int current_minor_version = Int32.Parse(version_parts[1]);

            if (current_major_version > REQUIRED_MAJOR_VERSION || (current_major_version == REQUIRED_MAJOR_VERSION && current_minor_version >= REQUIRED_MINOR_VERSION))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void CheckConnection(Repository repo)
        {
            // Reads the serial from the repository's server and checks it against the licensed
            // connection list.
            string db_serial = repo.Server.Serial;

            if (!this.HasConnection(db_serial))
            {
                // The rejected serial is appended in parentheses to help identify the server.
                throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("LICENSE_FILE_DOES_NOT_ALLOW_CONNECTION_TO_SERVER") + " (" + Obnevio.WebAccess.Resources.StringTable.GetString("SERVER_SERIAL_PROMPT_LOWERCASE") + " " + db_serial + ")");
            }
        }

        /// <summary>
        /// Runs the same check for the other repository type, which exposes its server through
        /// GetServer().
        /// </summary>
        public void CheckConnection(Obnevio.RepositoryAccess.Repository repo)
        {
            string db_serial = repo.GetServer().Serial;

            if (!this.HasConnection(db_serial))
            {
                throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("LICENSE_FILE_DOES_NOT_ALLOW_CONNECTION_TO_SERVER") + " (" + Obnevio.WebAccess.Resources.StringTable.GetString("SERVER_SERIAL_PROMPT_LOWERCASE") + " " + db_serial + ")");
            }
        }

        /// <summary>
        /// Runs the same check for the LFSO91Lib database object.
        /// </summary>
        public void CheckConnection(LFSO91Lib.LFDatabase repo)
        {
            string db_serial = repo.Server.Serial;

            if (!this.HasConnection(db_serial))
            {
                throw new LicenseException(Obnevio.WebAccess.Resources.StringTable.GetString("LICENSE_FILE_DOES_NOT_ALLOW_CONNECTION_TO_SERVER") + " (" + Obnevio.WebAccess.Resources.StringTable.GetString("SERVER_SERIAL_PROMPT_LOWERCASE") + " " + db_serial + ")");
            }
        }



        private Boolean HasConnection(string serial)
        {
            List<string> conns = m_licenseObj.Connections;
            // Compares upper-cased strings, so "xy-12" matches a licensed "XY-12". A null
            // connection list rejects every serial.
            return conns != null && conns.Exists(delegate (string matchString) { return serial.ToUpper() == matchString.ToUpper(); });
        }

        /// <summary>
        /// Reads the cache under the read lock and computes the answer without any lock held, then
        /// writes it under the write lock. If two threads race on the same new key, both compute
        /// it, and the indexer assignment overwrites instead of throwing.
        /// </summary>
        public bool HasLanguage(string lang)
        {
            bool ret;
            using (Lock.GetReaderLock(m_cacheLock))
            {
                if (m_langCache.TryGetValue(lang, out ret))
                {
                    return ret;
                }
            }

            ret = HasLanguageImpl(lang);

            using (Lock.GetWriterLock(m_cacheLock))
            {
                m_langCache[lang] = ret;
            }

            return ret;
        }

        /// <summary>
        /// Normalizes the tag, then checks it against the license's LANGUAGE features.
        /// </summary>
        private bool HasLanguageImpl(string lang)
        {
            // Tags outside "zh-…" are reduced to the primary subtag with the original case kept:
            // "pt-BR" becomes "pt".
            if (!(lang.ToLower().StartsWith("zh-")))
            {
                int index = lang.IndexOf('-');
                if (index != -1)
                {
                    lang = lang.Substring(0, index);
                }
            }
            else
            {
                if ((string.Equals(lang, "ZH", StringComparison.InvariantCultureIgnoreCase)))
                    lang = "ZH-CHS";
                else
                {
                    try
                    {
                        // The tag is replaced by the parent culture's name. If
                        // CreateSpecificCulture throws, the exception is swallowed and the tag is
                        // left as given.
                        CultureInfo info = CultureInfo.CreateSpecificCulture(lang);

                        if (info.Parent != null)
                        {
                            string parent = info.Parent.Name;

                            lang = parent;
                        }
                        else
                            lang = "zh-chs";
                    }
                    catch (Exception)
                    {
                    }
                }

                // Script names are converted to the CHS/CHT spelling used by features, so
                // "zh-Hans" becomes "zh-chs" and then "ZH-CHS" after upper-casing.
                if ((string.Equals(lang, "zh-hans", StringComparison.InvariantCultureIgnoreCase)))
                    lang = "zh-chs";
                else if ((string.Equals(lang, "zh-hant", StringComparison.InvariantCultureIgnoreCase)))
                    lang = "zh-cht";

                lang = lang.ToUpper();
            }

            string langFeatureBase = "LANGUAGE:";
            string langFeature = "LANGUAGE:" + lang;
            LfLicense.Application target_license = m_licenseObj;

            // If the license has no features at all, every language is permitted.
            if (target_license.Features == null || target_license.Features.Count == 0)
            {
                return true;
            }
            // If no feature contains "LANGUAGE:" (matched case-insensitively through ToUpper),
            // languages are unrestricted.
            bool HasLanguagesFeature = target_license.Features.Exists(delegate (string matchString) { return matchString.ToUpper().Contains(langFeatureBase); });

            if (!HasLanguagesFeature)
            {
                return true;
            }

            // A language is allowed when "LANGUAGE:" plus the tag equals a feature, ignoring case.
            // Otherwise, a two-letter "Language:xx" feature must equal the tag's first two
            // characters.
            return target_license.Features.Exists(delegate (string matchString)
            {
                bool isEqual = String.Equals(langFeature, matchString, StringComparison.InvariantCultureIgnoreCase);
                if (isEqual)
                    return true;
                else
                {
                    string[] splitResults = matchString.Split(":".ToCharArray());
                    // For example, feature "Language:zh" splits into "Language" and "zh" and
                    // allows "ZH-CHT" by its prefix. The length test runs before the substring is
                    // taken.
                    if (splitResults.Length >= 2 && string.Equals(splitResults[0], "Language", StringComparison.InvariantCultureIgnoreCase) && splitResults[1].Length == 2 && string.Equals(lang.Substring(0, 2), splitResults[1], StringComparison.InvariantCultureIgnoreCase))
                        return true;
                    else
                        return false;
                }
            });
        }

        /// <summary>
        /// Returns the first accept-language entry the license supports. If none matches, it falls
        /// back to the first licensed language, or "en" when the license lists none.
        /// </summary>
        public string FindDefaultLanguage(string[] acceptLanguages)
        {
            List<string> languages_list;

            LfLicense.Application target_license = m_licenseObj;

            if (target_license.Features == null || target_license.Features.Count == 0)
            {
                languages_list = new List<string>();
            }
            else
            {
                // The prefix test is case-sensitive, and feature order is kept because the
                // fallback uses the first match.
                languages_list = target_license.Features.FindAll(delegate (string matchString) { return matchString.StartsWith("LANGUAGE:"); });
            }

            if (acceptLanguages != null)
            {
                for (int index = 0; index < acceptLanguages.Length; ++index)
                {
                    string lang = acceptLanguages[index];

                    if (lang.Contains(";"))
                    {
                        // Removes the quality value, so "de-AT;q=0.7" becomes "de-AT".
                        lang = lang.Substring(0, lang.IndexOf(';'));
                    }

                    string fullLanguageString = lang;
                    if (lang.Contains("-"))
                    {
                        // lang becomes the upper-cased primary subtag, "DE", for lookup, while
                        // fullLanguageString keeps "de-AT" for the return value.
                        lang = lang.Substring(0, lang.IndexOf('-'));
                    }

                    lang = lang.ToUpper();
                    // With no licensed languages, the first entry decides the result on its own,
                    // and later entries are never read.
                    if (index == 0 && languages_list.Count == 0)//these are supported without explicit license features
                    {
                        // Hong Kong, Taiwan, Macau and zh-Hant map to zh-CHT; every other "zh…"
                        // tag maps to zh-CHS.
                        if (string.Equals(fullLanguageString, "zh-hant", StringComparison.InvariantCultureIgnoreCase) || string.Equals(fullLanguageString, "zh-hk", StringComparison.InvariantCultureIgnoreCase) || string.Equals(fullLanguageString, "zh-tw", StringComparison.InvariantCultureIgnoreCase) || string.Equals(fullLanguageString, "zh-mo", StringComparison.InvariantCultureIgnoreCase))
                            return "zh-CHT";
                        else if (fullLanguageString.StartsWith("zh", StringComparison.InvariantCultureIgnoreCase))
                            return "zh-CHS";
                        else
                            return fullLanguageString;
                    }
                    else
                    {
                        // A bare lowercase "zh" prefers simplified over traditional. If neither is
                        // licensed, the next entry is tried.
                        if (fullLanguageString.Equals("zh"))//lowest possible to get zh from browser
                        {
                            if (languages_list.Contains("LANGUAGE:ZH-CHS"))
                                return "zh-CHS";
                            else if (languages_list.Contains("LANGUAGE:ZH-CHT"))
                                return "zh-CHT";
                        }
                        else if (string.Equals(fullLanguageString, "zh-hant", StringComparison.InvariantCultureIgnoreCase) || string.Equals(fullLanguageString, "zh-hk", StringComparison.InvariantCultureIgnoreCase) || string.Equals(fullLanguageString, "zh-tw", StringComparison.InvariantCultureIgnoreCase) || string.Equals(fullLanguageString, "zh-mo", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Traditional regions prefer zh-CHT, then zh-CHS; if neither is
                            // licensed, the loop continues.
                            if (languages_list.Contains("LANGUAGE:ZH-CHT"))
                                return "zh-CHT";
                            else if (languages_list.Contains("LANGUAGE:ZH-CHS"))
                                return "zh-CHS";
                        }
                        else if (fullLanguageString.StartsWith("zh", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Any other Chinese tag, such as "zh-SG", is returned unchanged when
                            // ZH-CHS is licensed.
                            string language = "zh-CHS";
                            language = language.ToUpper();
                            if (languages_list.Contains("LANGUAGE:" + language))
                                return fullLanguageString;
                        }
                        else if (languages_list.Contains("LANGUAGE:" + lang))
                        {
                            return fullLanguageString;
                        }
                    }
                }
            }

            // Fallback to the first language supported by the license, or en if there is none
            return languages_list.Count > 0 ? languages_list[0].Substring("LANGUAGE:".Length) : "en";
        }

        public int Databases
        {
            get
            {
                // Reports 1 when the license gives no database count.
                return m_licenseObj.Databases ?? 1;
            }
        }

        public bool IsBeta
        {
            get
            {
                List<string> fts = m_licenseObj.Features;
                // Exact, case-sensitive check, the same one the constructor uses when it rejects
                // beta licenses.
                return fts != null && fts.Contains("Beta");
            }
        }

        public bool IsDemo
        {
            get
            {
                List<string> fts = m_licenseObj.Features;
                // Exact, case-sensitive check for the "Demo" feature.
                return fts != null && fts.Contains("Demo");
            }
        }

        public string Serial
        {
            get
            {
                return m_licenseObj.Serial;
            }
        }

        public string RegisteredOrganization
        {
            get
            {
                return m_licenseObj.Company;
            }
        }

        /// <summary>
        /// Returns null when the license entry carries no expiration, and otherwise returns that
        /// same moment.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get
            {
                if (m_licenseObj.Expiration != null)
                {
                    DateTime? timestamp = m_licenseObj.Expiration;
                    return new DateTime?(timestamp.Value);
                }
                else
                {
                    return null;
                }
            }
        }

        // the directory service named in the licence, whose accounts the trustee pickers offer
        public string LFDSOrganization { get { return m_licenseObj.LFDSOrganization; } }
        /// <summary>
        /// This getter and those below read straight from the validated entry without further
        /// processing.
        /// </summary>
        public string LicenseServer { get { return m_licenseObj.LicenseServer; } }
        public string LFDSRealm { get { return m_licenseObj.LFDSRealm; } }
        public string LFDSServiceUserName { get { return m_licenseObj.LFDSServiceUserName; } }
        public string LFDSServiceUserPassword { get { return m_licenseObj.LFDSServiceUserPassword; } }
        public int LicenseServerListeningPort { get { return m_licenseObj.LicenseServerListeningPort; } }
        /// <summary>
        /// Returned exactly as the license entry supplies it.
        /// </summary>
        public byte[] TokenSigningKey { get { return m_licenseObj.TokenSigningKey; } }

        /// <summary>
        /// The license is created on first use. A throwing constructor leaves s_lic null, so the
        /// next call retries reading and validating the file.
        /// </summary>
        public static License GetLicense()
        {
            if (s_lic == null)
                s_lic = new License();

            return s_lic;
        }
    }

    /// <summary>
    /// The constructor is internal, so only this assembly raises the exception, which derives from
    /// ApplicationException.
    /// </summary>
    public class LicenseException : ApplicationException
    {
        internal LicenseException(string msg)
            : base(msg)
        {

        }
    }
}
