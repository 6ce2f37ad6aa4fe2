/*
 * Exposes web methods that manage a per-repository email basket: clients add attachments, list and
 * delete them, check the total size, build preview links, then send the basket as email, as an
 * Outlook message, or as a direct file share. Most methods resolve a repository from the session's
 * connection manager and hand the work to EmailBasketManager, whose attachment dictionaries, keyed
 * by attachment ID, are the state the methods share. Listing, deleting and preview building read
 * or change those dictionaries, and GetListing also drops entries whose document has disappeared.
 * Link previews need a base URL, which GetBasePath takes from configuration or from the request,
 * falling back to PATH_TO_WA_BASE, which derives it from the referrer and caches it in the session
 * info.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using System.Net.Http.Headers;

using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Contracts.WebAccess;
using System.Configuration;
using Obnevio.WebAccess.Common.Export;
using Amazon;
using Obnevio.WebAccess.Common.FileShare;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// The two session interfaces mark the handler as needing session state, which every method
    /// reads through context.Session or WASession to find the logged-in repositories.
    /// </summary>
    public class EmailBasketService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState, IEmailBasketService
    {
        /// <summary>
        /// Filled with the document name and the full link URL for send-as-link previews, giving
        /// "[name:url]".
        /// </summary>
        private const string LINK_PREVIEW_FORMAT = "[{0}:{1}]";
        /// <summary>
        /// Filled with the document name and the entry path for path previews, giving "name: path".
        /// </summary>
        private const string URL_PREVIEW_FORMAT = "{0}: {1}";
        /// <summary>
        /// Takes five values and lays the second through fifth on separate tab-indented lines,
        /// wrapped in square brackets.
        /// </summary>
        private const string MOBILE_LINK_PREVIEW_FORMAT = "[{0}: \n\r\t{1}-[{2}]\n\r\t{3}-[{4}]]\n\r";

        /// <summary>
        /// Converts each client descriptor into an AttachmentListUpdateInfo and passes the whole
        /// batch to EmailBasketManager in one call, so merge and attachLinkGroup apply to every
        /// attachment; returns an empty dictionary on success.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> UpdateEmailBasket(
          string repoName,
          BasketUpdateAttachmentInfo[] attachmentInfo,
          bool merge,
          bool attachLinkGroup)
        {
            CallTracer.GetCallTracer().TraceMethod((object)null, nameof(UpdateEmailBasket));
            try
            {
                Obnevio.WebAccess.Common.WARepository repository = WASession.ConnectionManager.GetRepositoryByName(repoName);
                // Count matches Length for an array, so the result has exactly one slot per
                // descriptor; a null array fails here and surfaces as a standardized error.
                AttachmentListUpdateInfo[] updatedAttachmentInfo = new AttachmentListUpdateInfo[attachmentInfo.Count<BasketUpdateAttachmentInfo>()];
                for (int index = 0; index < attachmentInfo.Length; ++index)
                {
                    BasketUpdateAttachmentInfo attachment = attachmentInfo[index];
                    // Each attachment resolves its own repository from its repoName, so one batch
                    // can mix documents from repositories other than the basket repository.
                    Obnevio.WebAccess.Common.WARepository repositoryHelper = WASession.ConnectionManager.GetRepositoryByName(attachment.repoName);
                    updatedAttachmentInfo[index] = new AttachmentListUpdateInfo(attachment.entryId, attachment.pageRange, attachment.isEdoc, attachment.version, attachment.repoName, repositoryHelper);
                }
                EmailBasketManager.UpdateAttachmentList(repository, updatedAttachmentInfo, false, merge, attachLinkGroup);
                return new Dictionary<string, object>();
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns an empty string unless the user's settings enable the size check and the
        /// basket's total size exceeds the configured limit.
        /// </summary>
        [WAWebMethod]
        public string CheckForSizeWarning(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod((object)null, nameof(CheckForSizeWarning));
            try
            {
                Obnevio.WebAccess.Common.WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName);
                Obnevio.WebAccess.Common.UserSettings.WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
                string warning = "";
                if (userSettings.CheckEmailAttachmentSize)
                {
                    long attachmentSize = EmailBasketManager.GetAttachmentSize(repo);
                    // Rounds bytes up to whole kilobytes: 2048 bytes gives 2 + 0 = 2 KB, while
                    // 2049 gives 2 plus 1 for the nonzero remainder, so 3 KB.
                    int attachmentSizeKb = (int)((attachmentSize >> 10) + ((attachmentSize & 1023L) > 0L ? 1L : 0L));
                    int warnAboveKb = userSettings.WarnIfEmailAttachmentSizeIsAbove;
                    // The comparison is strict, so a size exactly at the limit gives no warning;
                    // in the message, each double quote is turned into backslash-quote.
                    if (attachmentSizeKb > warnAboveKb)
                        warning = string.Format(StringTable.GetString("EMAIL_SIZE_ERROR_FORMATTER"), (object)attachmentSizeKb).Replace("\"", "\\\"");
                }
                return warning;
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns the basket attachments belonging to repoName, oldest first, after removing those
        /// whose email entry can no longer be read.
        /// </summary>
        [WAWebMethod]
        public MailListItem[] GetListing(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod((object)null, nameof(GetListing));
            try
            {
                Obnevio.WebAccess.Common.WARepository repositoryHelper = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                IDictionary<string, EmailAttachmentInfo> attachments = EmailBasketManager.GetAttachments(repositoryHelper);
                List<EmailAttachmentInfo> emailAttachmentInfoList = new List<EmailAttachmentInfo>(attachments.Count);
                List<string> staleKeys = new List<string>();
                // Keys are copied to a list, and stale keys are removed only after the loop, so
                // the dictionary is never changed while it is being enumerated.
                foreach (string key in attachments.Keys.ToList<string>())
                {
                    EmailAttachmentInfo emailAttachmentInfo = (EmailAttachmentInfo)null;
                    // Repository names are compared case-insensitively; attachments from other
                    // repositories are neither listed nor removed.
                    if (attachments.TryGetValue(key, out emailAttachmentInfo) && string.Equals(repoName, emailAttachmentInfo.repositoryName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        //Make sure the email entry associated with the attchment hasn't been deleted.
                        try
                        {
                            // A null entry and a failed lookup both count as stale; the exception
                            // is logged as informational and does not fail the listing.
                            if (Entry.GetEntryInfo(emailAttachmentInfo.emailEntryID, repositoryHelper.Session) == null)
                            {
                                staleKeys.Add(key);
                                continue;
                            }
                        }
                        catch(Exception ex)
                        {
                            Logger.LogInformationalException(ex);
                            staleKeys.Add(key);
                            continue;
                        }

                        // The icon class is requested for size "20" and stored on the attachment
                        // object itself before it is listed.
                        emailAttachmentInfo.iconPath = EntryHelper.GetIconClassFromEntry(repositoryHelper, emailAttachmentInfo.emailEntryID, "20");
                        emailAttachmentInfoList.Add(emailAttachmentInfo);
                    }
                }
                // Removes the stale attachments from the dictionary GetAttachments returned, so
                // they are gone from it on later calls as well.
                foreach (string attachmentId in staleKeys)
                    attachments.Remove(attachmentId);
                // Sorts ascending by the added value; List.Sort is not stable, so attachments with
                // equal values may come out in any order.
                emailAttachmentInfoList.Sort((Comparison<EmailAttachmentInfo>)((a1, a2) => a1.added.CompareTo(a2.added)));
                // documentName is filled from entryName just like entryName itself, and the
                // attachment ID is sent as a string.
                return emailAttachmentInfoList.Select<EmailAttachmentInfo, MailListItem>((Func<EmailAttachmentInfo, MailListItem>)(attach => new MailListItem()
                {
                    attachmentID = attach.attachmentID.ToString(),
                    repositoryName = attach.repositoryName,
                    emailEntryID = attach.emailEntryID,
                    attachEDoc = attach.attachEDoc,
                    attachImage = attach.attachImage,
                    attachText = attach.attachText,
                    imagePages = attach.imagePages,
                    pageCount = attach.pageCount,
                    entryName = attach.entryName,
                    documentName = attach.entryName,
                    entryPath = attach.entryPath,
                    openBrowser = attach.openBrowser,
                    iconPath = attach.iconPath,
                    pageRange = attach.pageRange,
                    versionSelected = attach.versionSelected,
                    pagesSelected = attach.pagesSelected,
                    isFolder = attach.isFolder
                })).ToArray<MailListItem>();
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Removes each ID from the basket of every logged-in repository and returns true only if
        /// every ID was found in at least one of them; an empty array returns true.
        /// </summary>
        [WAWebMethod]
        public bool DeleteAttachments(string[] attachmentIDs)
        {
            CallTracer.GetCallTracer().TraceMethod((object)null, nameof(DeleteAttachments));
            try
            {
                bool flag = true;
                ConnectionManager connectionManager = ConnectionManager.GetConnectionManager(context.Session);
                foreach (string attachmentId in attachmentIDs)
                {
                    bool result = false;
                    foreach (Obnevio.WebAccess.Common.WARepository repo in connectionManager.GetAllLoggedInRepos())
                    {
                        if (EmailBasketManager.GetAttachments(repo).Remove(attachmentId))
                            result = true;
                    }
                    // A single missing ID makes the result false, but the remaining IDs are still
                    // removed.
                    flag &= result;
                }
                return flag;
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }

        private string GetBasePath(string repositoryName)
        {
            // When CloudUrlPattern is configured it takes precedence over the request URL.
            // Placeholders in the form ${0} become {0} so string.Format can substitute the
            // repository name, and "obnevio/" is appended.
            if (ConfigurationManager.AppSettings["CloudUrlPattern"] != null)
            {
                var cloudUrlPattern = ConfigurationManager.AppSettings["CloudUrlPattern"];
                // Example: the pattern "${0}/app/" becomes "{0}/app/", and repository "R1" then
                // gives "R1/app/obnevio/"; any other braces in the pattern would make
                // string.Format throw.
                var regex = new Regex(@"\$\{(\d+)\}");
                cloudUrlPattern = regex.Replace(cloudUrlPattern, "{$1}");
                return string.Format(cloudUrlPattern, repositoryName) + "obnevio/";
            }

            var url = string.Empty;
            // With no "is" query value or no referrer, the base is the absolute application URL of
            // the current request; otherwise it comes from the referrer through PATH_TO_WA_BASE.
            if (string.IsNullOrEmpty(context.Request.QueryString["is"]) || context.Request.UrlReferrer == null)
            {
                url = context.Request.Url.Scheme + "://" + context.Request.Url.Authority + context.Request.ApplicationPath;
            }
            else
            {
                url = PATH_TO_WA_BASE;
            }

            // Both branches can end without a slash, so one is added before callers append link
            // parts.
            if (!url.EndsWith("/"))
            {
                url += "/";
            }
            return url;
        }

        /// <summary>
        /// Under the same condition as GetBasePath it returns a relative path of ".." segments, so
        /// when reached from GetBasePath only the referrer branch runs.
        /// </summary>
        public string PATH_TO_WA_BASE
        {
            get
            {
                if (string.IsNullOrEmpty(context.Request.QueryString["is"]) || context.Request.UrlReferrer == null)
                {
                    // Counts the directory levels between the application root and the current
                    // folder: if the folder maps to root\a\b\, the rest "a\b\" has 2 segments and
                    // the result is "../..".
                    int count = context.Server.MapPath("./").Replace(context.Server.MapPath("~/"), "").Split(new char[]{'\\'}, StringSplitOptions.RemoveEmptyEntries).Length;
                    var pe = new List<string>(count);
                    for (int i = 0; i < count; i++)
                    {
                        pe.Add("..");
                    }

                    return String.Join("/", pe.ToArray());
                }

                var uri = context.Request.UrlReferrer;
                var strings = uri.AbsolutePath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                var baseAppPath = new List<string>();
                for (int i = 0; i < strings.Length; i++)
                {
                    if (strings[i].Contains(".aspx")|| strings[i].Contains(".htm")|| String.Equals(strings[i], "Dialogs", StringComparison.InvariantCultureIgnoreCase))
                    {
                        break;
                    }
                    baseAppPath.Add(strings[i]);
                }
                string pathToWaBase = uri.Scheme + "://" + uri.Authority + "/" + String.Join("/", baseAppPath.ToArray());
                // Reading this property also updates StaticBaseUrl in the session info whenever
                // the derived base differs from the cached one.
                var sessionInfo = Obnevio.WebAccess.Common.Util.WebAccessSessionInfo.GetCachedSessionInfo(context.Session.SessionID);
                if (sessionInfo.StaticBaseUrl != pathToWaBase)
                {
                    sessionInfo.StaticBaseUrl = pathToWaBase;
                }
                return pathToWaBase;
            }
        }

        /// <summary>
        /// Merges every logged-in repository's basket into one dictionary, where a later repository
        /// overwrites an earlier one with the same ID; only sendAs 0 (link) and 3 (path) produce
        /// entries, so any other value returns an empty array.
        /// </summary>
        [WAWebMethod]
        public PreviewLinkUrlInfo[] GetPreviewLinkUrls(int sendAs)
        {
            CallTracer.GetCallTracer().TraceMethod((object)null, nameof(GetPreviewLinkUrls));
            try
            {
                ConnectionManager connectionManager = ConnectionManager.GetConnectionManager(context.Session);
                Dictionary<string, EmailAttachmentInfo> allAttachments = new Dictionary<string, EmailAttachmentInfo>();
                foreach (Obnevio.WebAccess.Common.WARepository repo in connectionManager.GetAllLoggedInRepos())
                {
                    IDictionary<string, EmailAttachmentInfo> attachments = EmailBasketManager.GetAttachments(repo);
                    foreach (string attachmentId in attachments.Keys.ToList<string>())
                        allAttachments[attachmentId] = attachments[attachmentId];
                }

                List<PreviewLinkUrlInfo> previewLinks = new List<PreviewLinkUrlInfo>();
                foreach (string attachmentId in allAttachments.Keys.ToList<string>())
                {
                    EmailAttachmentInfo emailAttachmentInfo = null;
                    if (allAttachments.TryGetValue(attachmentId, out emailAttachmentInfo))
                    {
                        var repo = emailAttachmentInfo.repo;
                        // Unreadable entries are skipped here without being removed from the
                        // basket, unlike in GetListing.
                        var emailEntry = Entry.TryGetEntryInfo(emailAttachmentInfo.emailEntryID, repo.Session);
                        if (emailEntry == null)
                            continue;
                        if (emailEntry.EntryType == Obnevio.RepositoryAccess.Constants.Entry.Type.SHORTCUT)
                        {
                            // The shortcut target is read with GetEntryInfo rather than the Try
                            // form, so a missing target fails the whole call instead of skipping
                            // that one attachment.
                            emailEntry = Entry.GetEntryInfo(((ShortcutInfo)emailEntry).TargetId, repo.Session);
                        }

                        string documentName = emailAttachmentInfo.entryName;
                        // Example: entry 42, version 3, electronic document attached, name
                        // "Report" gives "42/3/1/Report".
                        string previewId = $"{emailAttachmentInfo.emailEntryID}/{emailAttachmentInfo.versionSelected}/{(emailAttachmentInfo.attachEDoc ? "1" : "0")}/{emailAttachmentInfo.entryName}";       

                        if (sendAs == 0)//send as link
                        {
                            // Reads user settings without the cache so the link is built from
                            // their current values.
                            var userSetting = repo.SettingsCache.GetUserSettings(repo, useCache: false);
                            // The link is the base URL from GetBasePath combined by the manager,
                            // followed directly by the hash value with no separator added here.
                            var model = EmailBasketManager.GetLinkUrlObject(emailAttachmentInfo, emailEntry, GetBasePath(repo.Name), userSetting);
                            var updatedBaseUrl = model.baseUrl + model.hashValue;
                            previewLinks.Add(new PreviewLinkUrlInfo()
                            {
                                AttachmentID = previewId,
                                PreviewLinkURL = string.Format(LINK_PREVIEW_FORMAT, documentName, updatedBaseUrl),
                                sendAs = sendAs
                            });
                        }
                        else if (sendAs == 3)//path
                        {
                            string preview;
                            if (Obnevio.WebAccess.Common.Util.OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.AurigmaInternetApp)
                            {
                                // In internet app mode do not include repo, since path goes through the viewer anyway and the repo path is not stable.
                                preview = emailEntry.Path;
                            }
                            else
                            {
                                preview = repo.Name + emailEntry.Path;
                            }
                            previewLinks.Add(new PreviewLinkUrlInfo()
                            {
                                AttachmentID = previewId,
                                PreviewLinkURL = string.Format(URL_PREVIEW_FORMAT, documentName, preview),
                                sendAs = sendAs
                            });
                        }
                    }
                }
                return previewLinks.ToArray();
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Maps sendAs to an attachment type (0 link, 1 zip or separate PDFs by user setting, 2
        /// zip, 3 path, otherwise an error), stores the options on the repository's manager, then
        /// either builds an Outlook message or sends the email, returning the token as a string.
        /// </summary>
        [WAWebMethod]
        public string SendEmailEx(string repoName, SendEmailExParams emailParams)
        {
            CallTracer.GetCallTracer().TraceMethod((object)null, nameof(SendEmailEx));
            try
            {
                var repo = Obnevio.WebAccess.Common.Util.WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByName(repoName);
                var userSettings = repo.SettingsCache.GetUserSettings(repo, true);
                var manager = EmailBasketManager.GetManager(repo);
                if (emailParams.sendAs == 0)
                {
                    manager.AttachmentType = EmailAttachmentType.COMBINED_PDF_LINK;
                }
                else if (emailParams.sendAs == 1)
                {
                    if (userSettings.CombineAttachmentsIntoZip)
                        manager.AttachmentType = EmailAttachmentType.COMBINED_PDF_ZIPPED;
                    else
                        manager.AttachmentType = EmailAttachmentType.SEPARATE_PDFS;
                }
                else if (emailParams.sendAs == 2)
                {
                    manager.AttachmentType = EmailAttachmentType.COMBINED_PDF_ZIPPED;
                }
                else if (emailParams.sendAs == 3)
                {
                    manager.AttachmentType = EmailAttachmentType.PATH;
                }
                else
                {
                    throw new Exception("Invalid SendAs");
                }
                // The image format and Outlook choice are written to the user settings and saved
                // before sending, so they become the user's defaults even if the send fails.
                userSettings.ExportImageFormat = (Obnevio.WebAccess.Common.WA_Document_Format)emailParams.imageFormat;
                userSettings.EmailUsingOutlook = emailParams.useOutlook;
                userSettings.Update();
                manager.DocumentFormat = (Obnevio.WebAccess.Common.WA_Document_Format)emailParams.imageFormat;
                // The password is dropped when empty or when the runtime allows only FIPS
                // algorithms.
                manager.Password = (string.IsNullOrEmpty(emailParams.password) || System.Security.Cryptography.CryptoConfig.AllowOnlyFipsAlgorithms) ? null : emailParams.password;
                manager.SerializedSelectedWatermarks = emailParams.selectedWatermarks;

                // update audit reasons
                if (emailParams.auditReasonDict == null || emailParams.auditReasonDict.Count == 0)
                {
                    manager.ClearAuditReasons();
                }
                else
                {
                    foreach (KeyValuePair<string, int> entryReasonPair in emailParams.auditReasonDict)
                    {
                        manager.SetAuditReason(entryReasonPair.Key, entryReasonPair.Value);
                    }

                    if (emailParams.auditCommentDict != null)
                    {
                        foreach (KeyValuePair<string, string> entryCommentPair in emailParams.auditCommentDict)
                        {
                            manager.SetAuditComment(entryCommentPair.Key, entryCommentPair.Value);
                        }
                    }
                }

                if (emailParams.useOutlook)
                {
                    var errorCount = 0;
                    // In the Outlook branch recipients, subject and message are not set on the
                    // manager; the token from the generated message file is returned.
                    var token = EmailBasketManager.GenerateMsgFile(repo, manager, context.Request, out errorCount);
                    return token.ToString();
                }
                else
                {
                    manager.To = emailParams.emailDestination;
                    manager.Subject = emailParams.emailSubject;
                    manager.Message = emailParams.emailMessage;
                    var errorCount = 0;
                    // SendEmail is given the repository and request but not the manager; a null
                    // token is returned as null.
                    var token = EmailBasketManager.SendEmail(repo, context.Request, out errorCount);
                    return token?.ToString();
                }
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Only delegates to FileShare, so it runs the same validation and starts the share the
        /// same way.
        /// </summary>
        [WAWebMethod]
        public string FileShareAsync(string repoName, SendEmailExParams emailParams)
        {
            CallTracer.GetCallTracer().TraceMethod((object)null, nameof(FileShareAsync));
            return FileShare(repoName, emailParams);
        }

        /// <summary>
        /// Unlike the other methods its errors are not passed through ErrorHandler.Standardize. It
        /// checks that sharing is enabled, that the expiration lies between 1 and the repository
        /// limit inclusive, and that there are 1 to 10 recipients, then starts a direct share.
        /// </summary>
        [WAWebMethod]
        public string FileShare(string repoName, SendEmailExParams emailParams)
        {
            CallTracer.GetCallTracer().TraceMethod((object)null, nameof(FileShare));

            MetadataManagementService.RequireShareEnabled();

            int maxExpirationInDays = GetShareExpirationLimit(repoName);
            if (emailParams.shareExpirationInDays < 1 || emailParams.shareExpirationInDays > maxExpirationInDays)
            {
                throw new ArgumentOutOfRangeException(string.Format(
                    StringTable.GetString("EXPIRATION_OUT_OF_RANGE"), 
                    maxExpirationInDays.ToString()));
            }

            // Splits on commas and semicolons and drops empty parts only: "a@x;;b@x," gives two
            // recipients, but whitespace-only parts are kept and nothing is trimmed.
            var destinations = emailParams.emailDestination.Split(new char[] { ',', ';' })
                .Where(e => !string.IsNullOrEmpty(e)).ToList();

            if (destinations.Count == 0) 
            {
                throw new Exception(StringTable.GetString("EMPTY_EMAIL_DESTINATION"));
            }

            if (destinations.Count > 10)
            {
                throw new Exception(string.Format(StringTable.GetString("MAX_RECIPIENT_COUNT_EXCEEDED"), 10));
            }

            var directShareParams = new DirectShareEmailParams
            {
                auditCommentDict = emailParams.auditCommentDict,
                auditReasonDict = emailParams.auditReasonDict,
                emailDestinations = destinations,
                emailMessage = emailParams.emailMessage,
                emailSenderAddress = emailParams.emailSenderAddress,
                emailSubject = emailParams.emailSubject,
                password = emailParams.password,
                selectedWatermarks = emailParams.selectedWatermarks,
                shareExpirationInDays = emailParams.shareExpirationInDays,
                shareSizeWarningConfirmed = emailParams.shareSizeWarningConfirmed
            };
            // The share is started through the export service's single instance, and its token is
            // returned as a string.
            var token = ExportServiceManager.Instance.StartDirectShare(repoName, directShareParams);
            return token.ToString();
        }

        /// <summary>
        /// Builds a new FileShareClient from the session's repository and the current configuration
        /// on every call; FileShare uses this value as its upper bound for the expiration.
        /// </summary>
        [WAWebMethod]
        public int GetShareExpirationLimit(string repoName)
        {
            var repo = Obnevio.WebAccess.Common.Util.WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByName(repoName);
            var config = WAConfigHelper.GetConfiguration();
            var client = new FileShareClient(repo, config);
            return client.GetMaxShareExpiration();
        }
    }
}
