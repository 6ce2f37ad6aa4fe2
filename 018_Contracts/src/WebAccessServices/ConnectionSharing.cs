/*
 * Builds sharing keys for repositories held by the session's ConnectionManager and hands them out
 * together with culture information. GetSharingKey looks up the repository, makes it available for
 * sharing and appends the machine tag. GetNegotiationInfo and GetCultureInfoAndSharingKey both
 * call it and package the result with the current UI culture. A session, request and response must
 * be present on the passed HttpContext.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Collections.Generic;

namespace WebAccessServices
{
    public class ConnectionSharing
    {
        /// <summary>
        /// The result joins the key and the machine tag with a pipe, so a sharing key "k1" and a
        /// tag "m1" give "k1|m1".
        /// </summary>
        public static string GetSharingKey(HttpContext connectionContext, string repoName)
        {
            Obnevio.WebAccess.Common.ConnectionManager connManager = Obnevio.WebAccess.Common.ConnectionManager.GetConnectionManager(connectionContext.Session);
            // The repository is looked up by name each time this is called, and
            // MakeAvailableForSharing runs before the tag is read.
            Obnevio.WebAccess.Common.WARepository repo = connManager.GetRepositoryByName(repoName, false);
            string sharingkey = connManager.MakeAvailableForSharing(repo);
            string machineTag = Obnevio.WebAccess.Common.ConnectionManager.GetMachineTag(connectionContext.Request, connectionContext.Response);
            return string.Format("{0}|{1}", sharingkey, machineTag);
        }

        /// <summary>
        /// CultureInfo always comes from the thread's current UI culture. LanguageCode is filled
        /// only when the string-table entry is non-blank after trimming, and it otherwise stays
        /// null.
        /// </summary>
        public static NegotiationValues GetNegotiationInfo(HttpContext connectionContext, string repository, string user, string folderID)
        {
            Obnevio.WebAccess.Common.CallTracer.GetCallTracer().TraceMethod();

            NegotiationValues negValues = new NegotiationValues();
            negValues.FolderID = folderID;

            negValues.SharingKey = GetSharingKey(connectionContext, repository);
            negValues.Repository = repository;
            negValues.User = user;

            negValues.CultureInfo = Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
            if(Obnevio.WebAccess.Resources.StringTable.GetString("_TWO_LETTER_ISO_LANGUAGE_STRING").Trim().Length > 0)
                negValues.LanguageCode = Obnevio.WebAccess.Resources.StringTable.GetString("_TWO_LETTER_ISO_LANGUAGE_STRING");
            return negValues;
        }

        /// <summary>
        /// Returns a dictionary with exactly two keys, "CultureInfo" and "SharingKey". Any
        /// exception, including a failed repository lookup, is passed through
        /// ErrorHandler.Standardize and rethrown.
        /// </summary>
        public static Dictionary<string, object> GetCultureInfoAndSharingKey(string repoName, HttpContext connectionContext)
        {
            Obnevio.WebAccess.Common.CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var returnDict = new Dictionary<string, object>();

                string ietfTag = Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
                // The prefix test ignores case, so a tag such as "ZH-..." is also remapped. Tags
                // that do not start with "zh" are returned unchanged.
                if (ietfTag.StartsWith("zh", StringComparison.CurrentCultureIgnoreCase))
                {
                    // server doesn't have translation for zh-Hans-CN, use zh-CHS instead
                    // http://msdn.microsoft.com/en-us/library/hh441729.aspx
                    try
                    {
                        CultureInfo culture = CultureInfo.CreateSpecificCulture(ietfTag);
                        if (culture.Parent != null)
                        {
                            // zh-Hans => zh-CHS, zh-Hant => zh-CHT, this is how .net expands zh-CHS to full culture
                            // http://msdn.microsoft.com/en-us/library/hh322141.aspx
                            ietfTag = culture.Parent.Name;
                        }
                        else
                        {
                            ietfTag = "zh-CHS";
                        }
                    }
                    catch (Exception)
                    {
                        ietfTag = "zh-CHS";
                    }
                }
                returnDict.Add("CultureInfo", ietfTag);
                Obnevio.WebAccess.Common.ConnectionManager connManager = Obnevio.WebAccess.Common.ConnectionManager.GetConnectionManager(connectionContext.Session);
                var repo = connManager.GetRepositoryByName(repoName, false);
                var info = repo.SettingsCache.GetUserSettings(repo, true);
                // GetSharingKey repeats the repository lookup by name, and it also marks the
                // repository as shareable.
                string sharingKey = GetSharingKey(connectionContext, repoName);
                returnDict.Add("SharingKey", sharingKey);
                return returnDict;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Holds plain public fields rather than properties. SharingKey has the combined key and
        /// machine-tag form built by GetSharingKey.
        /// </summary>
        public class NegotiationValues
        {
            public string SharingKey;
            public string CultureInfo;
            public string LanguageCode;
            public string User;
            public string Repository;
            public string FolderID;
        }
    }
}
