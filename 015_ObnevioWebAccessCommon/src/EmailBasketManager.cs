/*
 * Keeps a per-session basket of documents to be emailed and turns it into either a message sent
 * over SMTP or a message file handed to an export service. UpdateAttachmentList and AddAttachment
 * fill the basket, and GetAttachmentSize adds up what it would weigh. SendEmail and
 * GenerateMsgFile then walk each entry and, according to AttachmentType, add file attachments,
 * links in the body, or one zip built from files staged in a random temp folder. Both senders log
 * checksum mismatches and report an audit event for each document in the FILES and ZIP modes.
 * SendEmail can park a finished message in a process-wide dictionary under a random token until
 * SendDeferredEmail or DeleteDeferredEmail releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System.Text.RegularExpressions;
using System.Net.Mail;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using LFSO91Lib;
using ICSharpCode.SharpZipLib.Zip;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One instance holds the basket and the compose options for a session; the static methods
    /// reach it through GetManager and read its fields directly while building a message.
    /// </summary>
    public class EmailBasketManager : IDisposable
    {
        /// <summary>
        /// The list handed out by GetAttachments is this same object, but DeleteAttachment swaps in
        /// a new list, so a collection obtained earlier stops tracking the basket after a delete.
        /// </summary>
        private List<EmailAttachmentInfo> _emailAttachments;

        /// <summary>
        /// Selects the branch taken in SendEmail and GenerateMsgFile; ClearAttachments puts it back
        /// to LINKS after every send or discard.
        /// </summary>
        private EmailAttachmentType m_attachmentType = EmailAttachmentType.LINKS;
        /// <summary>
        /// Empty means no password: the zip is encrypted only when this is non-empty, and in FILES
        /// mode it is passed to the image exporter; ClearAttachments resets it to empty.
        /// </summary>
        private string m_password = string.Empty;
        /// <summary>
        /// Handed to the image exporter in every mode and to the size estimate, so it decides the
        /// rendered format of page images.
        /// </summary>
        private WA_Document_Format m_documentFormat = WA_Document_Format.DOCUMENT_FORMAT_PDF;
        /// <summary>
        /// Holds an audit reason ID as text; CreateAuditEvent parses it and matches it against the
        /// IDs offered by the connection.
        /// </summary>
        private string m_auditReason;
        private string m_auditComment;
        private string m_basePath;
        private string m_scheme;
        /// <summary>
        /// JSON object keyed "doc_" plus the document ID, each value a map that may hold a
        /// "selectedGroupWatermark" string overriding the default group watermark for that
        /// document.
        /// </summary>
        private string m_serializedSelectedWatermarks;
        private string m_profile;
        /// <summary>
        /// Recipient list for SendEmail, split on ';' and ','; empty pieces are skipped.
        /// </summary>
        private string m_to;
        private string m_subject;
        /// <summary>
        /// Body text used only by SendEmail; GenerateMsgFile builds its own body from the settings
        /// and the string table.
        /// </summary>
        private string m_message;

        /// <summary>
        /// Static, so every session in the process shares it; an entry stays until
        /// SendDeferredEmail or DeleteDeferredEmail is called with its token, keeping the built
        /// message and its temp folder alive meanwhile.
        /// </summary>
        private static Dictionary<int, DeferredEmailMsg> m_pendingEmails = new Dictionary<int, DeferredEmailMsg>();

        private static string ZIP_FILE_NAME
        {
            // Built from the current string table on each read, so the same localized name serves
            // as the zip file's name in the temp folder and as the attachment name.
            get { return StringTable.GetString("DOCUMENTS") + ".zip"; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailBasketManager"/> class.
        /// </summary>
        public EmailBasketManager()
        {
            _emailAttachments = new List<EmailAttachmentInfo>();
        }

        #region Static APIs

        /// <summary>
        /// Gets the email basket manager.
        /// </summary>
        /// <param name="Session">The session.</param>
        /// <returns></returns>
        public static EmailBasketManager GetManager(System.Web.SessionState.HttpSessionState Session)
        {
            // The Session argument is not read; the manager comes from the object returned by the
            // parameterless WebAccessSession.GetSessionObject() overload.
            WebAccessSession webSession = WebAccessSession.GetSessionObject();
            return webSession.EmailBasketManager;
        }

        /// <summary>
        /// Destroys the manager.
        /// </summary>
        /// <param name="Session">The session.</param>
        public static void DestroyManager(System.Web.SessionState.HttpSessionState Session)
        {
            WebAccessSession webSession = WebAccessSession.GetSessionObject();
            EmailBasketManager eManager = webSession.EmailBasketManager;
            // The manager is emptied but stays on the session object, so a later GetManager
            // returns the same, now empty, instance.
            if (eManager != null)
            {
                eManager.ClearAttachments();
            }
        }

        /// <summary>
        /// Updates the attachment list.
        /// </summary>
        /// <param name="repo">The repo.</param>
        /// <param name="idListString">The id list string.</param>
        /// <param name="pageRangeListString">The page range string.</param>
        /// <param name="isEdocString">The is edoc list string.</param>
        /// <param name="versionString">List of versions of the docId's</param>
        /// <param name="Session">The session.</param>
        public static void UpdateAttachmentList(string repo, string idListString, string pageRangeListString, string isEdocString, string versionString, System.Web.SessionState.HttpSessionState Session)
        {
            // The version string is not part of this check, so it must still be a valid JSON array
            // when the other four are present.
            if (String.IsNullOrEmpty(repo) || String.IsNullOrEmpty(idListString) || String.IsNullOrEmpty(pageRangeListString)|| String.IsNullOrEmpty(isEdocString))
            {
                return;
            }
            // Each argument is a JSON array read in parallel: element i of every array describes
            // document idList[i], so each array needs at least idList.Length elements. Example:
            // ids "[12,40]", edoc flags "[true,false]", versions "[-1,2]", ranges
            // "[\"1-3\",\"2\"]".
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            object idListObj = serializer.DeserializeObject(idListString);
            int[] idList = serializer.ConvertToType<int[]>(idListObj);

            object isEdocListObj = serializer.DeserializeObject(isEdocString);
            bool[] isEdocList = serializer.ConvertToType<bool[]>(isEdocListObj);

            object versionListObj = serializer.DeserializeObject(versionString);
            int[] versionList = serializer.ConvertToType<int[]>(versionListObj);

            object pageRangeListObj = serializer.DeserializeObject(pageRangeListString);
            string[] pageRangeList = serializer.ConvertToType<string[]>(pageRangeListObj);

            string repoName = repo;

            ConnectionManager cManager = ConnectionManager.GetConnectionManager(Session);
            WebAccessSession webSession = WebAccessSession.GetSessionObject(Session);

            EmailBasketManager eManager = GetManager(Session);
            // Clearing first makes the call replace the basket rather than merge into it; it also
            // resets AttachmentType to LINKS and Password to empty.
            eManager.ClearAttachments();

            for (int i = 0; i < idList.Length; i++)
            {
                ILFEntry curEntry = webSession.OpenEntries.GetEntry(repo, idList[i], OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                // Entries are opened from the session's cache; anything whose EntryType is not
                // Document is skipped without error.
                if (curEntry.EntryType == EntryType.Document)
                {
                    LFDocument curDoc = (LFDocument)curEntry;
                    ILFElectFile electFile = curDoc.ElectFile;
                    LFDocumentPageStats pageStats = curDoc.PageStats;

                    EmailAttachmentInfo emailAttachment;

                    // Exactly one part is picked per document, in this order: the electronic file
                    // when the caller flagged it and it holds bytes, else page images, else page
                    // text, else None. Example: a document with an electronic file and images
                    // whose flag is false gets Image.
                    if (electFile != null && !electFile.IsEmpty && (electFile.ReadStream as ILFReadStream).DataLength > 0 && isEdocList[i])
                    {
                        emailAttachment = new EmailAttachmentInfo(repoName, idList[i], AttachmentParts.Edoc);
                    }
                    else if (pageStats != null && pageStats.ImageCount > 0)
                    {
                        emailAttachment = new EmailAttachmentInfo(repoName, idList[i], AttachmentParts.Image);
                    }
                    else if (pageStats != null && pageStats.TextCount > 0)
                    {
                        emailAttachment = new EmailAttachmentInfo(repoName, idList[i], AttachmentParts.Text);
                    }
                    else
                    {
                        emailAttachment = new EmailAttachmentInfo(repoName, idList[i], AttachmentParts.None);
                    }

                    // Only infos with one of their attach flags set are stored, so a document
                    // whose info has none of them never reaches the basket.
                    if (emailAttachment.attachEDoc || emailAttachment.attachImage || emailAttachment.attachText)
                    {
                        emailAttachment.documentName = curEntry.Name;
                        // imagePages starts empty; pageCount comes from the page stats so
                        // AddAttachment can normalise the stored range against it.
                        emailAttachment.imagePages = new int[0];
                        emailAttachment.pageCount = pageStats.PageCount;
                        emailAttachment.pageRange = pageRangeList[i];
                        emailAttachment.versions = versionList[i];
                        // GetManager returns the same manager as eManager, and AddAttachment
                        // replaces any equal entry instead of duplicating it.
                        GetManager(Session).AddAttachment(emailAttachment);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the size of the attachments.
        /// </summary>
        /// <param name="Session">The session.</param>
        /// <returns></returns>
        public static long GetAttachmentSize(System.Web.SessionState.HttpSessionState Session)
        {
            // Sums the bytes each attachment would contribute: the rendered image size from
            // ImageExporter, the raw electronic file length and the extracted text length. Nothing
            // is written to disk, and documents that fail to open add nothing.
            string user = null; string docName = null;
            long totalAttachmentSize = 0L;

            WebAccessSession webSession = WebAccessSession.GetSessionObject();
            EmailBasketManager manager = GetManager(Session);
            ICollection<EmailAttachmentInfo> collection = manager.GetAttachments();

            // Caches one Repository per name, compared case-insensitively in the current culture,
            // so several attachments from one repository cost a single lookup.
            Dictionary<string, Repository> repoDict = new Dictionary<string, Repository>(StringComparer.CurrentCultureIgnoreCase);

            foreach (EmailAttachmentInfo ea in collection)
            {
                ConnectionManager cManager = webSession.ConnectionManager;
                Repository repo = null;
                if (!repoDict.TryGetValue(ea.repositoryName, out repo))
                {
                    repoDict[ea.repositoryName] = repo = cManager.GetRepositoryByNameEx(ea.repositoryName, false);
                }
                LFDatabase db = repo.DB;
                LFConnection conn = repo.Conn;

                ILFEntry entry = null;
                // A failure to open the entry is swallowed; entry stays null and the attachment
                // adds zero to the total.
                try
                {
					entry = webSession.OpenEntries.GetEntry(ea.repositoryName, ea.documentID, OpenOption.UseCached,  ShortcutOption.ReturnShortcut);
                }
                catch (Exception) { }//The doc most be deleted, just ignore
                if (entry != null)
                {
                    if (user == null)
                    {
                        user = conn.UserName;
                    }
                    if (docName == null)
                    {
                        docName = entry.Name;
                    }
                    if (entry.EntryType == LFSO91Lib.EntryType.Document)
                    {
                        LFDocument doc = (LFDocument)entry;
                        ILFElectFile elect = doc.ElectFile;
                        LFDocumentPageStats dps = doc.PageStats;
                        ILFTagWatermarkListing gus = doc.GetTagWatermarks();
                        // Yields null for electronic-file attachments and the parsed page list
                        // otherwise; the exporters receive whichever comes back.
                        List<int> pages = GetAttachmentPageRange(ea, dps.PageCount);
                        UserSettings.UserSettings settings = cManager.GetUserSettings(repo);
                        if (ea.attachImage && dps.ImageCount != 0)
                        {
                            // The estimate uses the manager's format, password and the
                            // attachment's version, and passes null where the send paths pass the
                            // per-document watermark selection.
                            totalAttachmentSize += ImageExporter.GetImageAttachmentSize(doc, pages, dps, manager.DocumentFormat, manager.Password, null, Session, ea.versions);

                        }
                        // The electronic size is the DataLength of the document's current
                        // electronic file; ea.versions plays no part here.
                        if (ea.attachEDoc && !elect.IsEmpty)
                        {
                            ILFReadStream stream = (ILFReadStream)elect.ReadStream;
                            totalAttachmentSize += stream.DataLength;
                        }
                        if (ea.attachText && dps.TextCount > 0)
                        {
                            totalAttachmentSize += TextExporter.GetTextStreamLength(doc, pages);
                        }
                    }
                }
            }

            return totalAttachmentSize;
        }

        /// <summary>
        /// Electronic-file attachments get null; all others have their stored range string parsed,
        /// and the bound handed on is ea.pageCount rather than maxPages.
        /// </summary>
        private static List<int> GetAttachmentPageRange(EmailAttachmentInfo ea, int maxPages)
        {
            if (ea.attachEDoc)
            {
                return null;
            }
            else 
            {
                return GetAttachmentPageRange(ea.pageRange, ea.pageCount);
            }
        }

        /// <summary>
        /// Splits on commas and then on '-', keeping single numbers and inclusive runs in
        /// first-seen order without repeats. Example: "1-3,5,2" gives [1,2,3,5]; "4-2" adds nothing
        /// because the loop never runs; "1-2-3" throws NotImplementedException; an empty or
        /// non-numeric piece throws from Convert.ToInt32. No check against maxPages happens here.
        /// </summary>
        private static List<int> GetAttachmentPageRange(string pageRange, int maxPages)
        {
            List<int> pages = new List<int>();
            string[] ranges = pageRange.Split(new char[] { ',' });
            foreach (string range in ranges)
            {
                string[] vals = range.Split(new char[] { '-' });
                switch (vals.Length)
                {
                    // "#"
                    case 1:
                        int page = Convert.ToInt32(vals[0]);
                        // Contains keeps each page once, so "2,1-3" yields [2,1,3] rather than
                        // listing 2 twice.
                        if (!pages.Contains(page))
                        {
                            pages.Add(page);
                        }
                        break;
                    // "#-#"
                    case 2:
                        int startPage = Convert.ToInt32(vals[0]);
                        int endPage = Convert.ToInt32(vals[1]);
                        // Both ends are inclusive: "5-7" adds 5, 6 and 7.
                        for (int curPage = startPage; curPage <= endPage; curPage++)
                        {
                            if (!pages.Contains(curPage))
                            {
                                pages.Add(curPage);
                            }
                        }
                        break;
                    default:
                        throw new NotImplementedException("Page Range is not in the correct format.");
                }
            }

            return pages;
        }

        /// <summary>
        /// Generates an Outlook message for the email basket and starts its export. Clears the attachments.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="request">The request.</param>
        /// <param name="session">The session.</param>
        /// <param name="warningCount">The number of checksum warnings.</param>
        /// <returns>The id of the started export</returns>
        public static int GenerateMsgFile(String repositoryName, HttpRequest request, System.Web.SessionState.HttpSessionState session, out int warningCount)
        {
            // hasInvalidChecksum is only accumulated in this method; numWarnings and
            // warningLogText decide whether a warning file is written once the export has started.
            bool hasInvalidChecksum = false;
            int numWarnings = 0;
            StringBuilder warningLogText = new StringBuilder();

            WebAccessSession webSession = WebAccessSession.GetSessionObject(session);
            ConnectionManager cManager = webSession.ConnectionManager;

            Dictionary<string, Repository> repoDict = new Dictionary<string, Repository>(StringComparer.CurrentCultureIgnoreCase);
            // The dictionary is seeded with the main repository only; attachments from another
            // repository look theirs up inside the loop without storing it back.
            Repository repo = repoDict[repositoryName] = cManager.GetRepositoryByNameEx(repositoryName, false);
            LFDatabase db = repo.DB;
            LFConnection conn = repo.Conn;

            UserSettings.UserSettings settings = webSession.ConnectionManager.GetUserSettings(repo);

            /**PAPI**/
            LFSO91Lib.ILFGroupWatermarks gus = conn.GetEffectiveWatermarks();
            // GetAttachments returns the manager's live list, so clearing the basket later also
            // empties this collection.
            EmailBasketManager manager = GetManager(session);
            ICollection<EmailAttachmentInfo> collection = manager.GetAttachments();
            int gwCount = gus.Count;

            string userGroupWatermark = "";
            string firstDocName = null;

            // With exactly one effective group watermark, its text (the collection is read
            // 1-based, hence gus[1]) becomes the default for every document; with none or several
            // the default stays empty and only a per-document selection supplies one.
            if (gwCount == 1)
            {
                userGroupWatermark = gus[1].ToString();
            }

            Dictionary<string, Dictionary<string, object>> selectedWatermarks = null;
            var jsSerializer = new JavaScriptSerializer();
            // Without serialized selections, selectedWatermarks stays null and every document uses
            // the default group watermark.
            if (!string.IsNullOrEmpty(manager.m_serializedSelectedWatermarks))
            {
                object selectedWatermarksObj = jsSerializer.DeserializeObject(manager.m_serializedSelectedWatermarks);
                selectedWatermarks = jsSerializer.ConvertToType<Dictionary<string, Dictionary<string, object>>>(selectedWatermarksObj);
            }

            // A fresh random folder name under the configured temp directory; it is created only
            // by the ZIP branch and deleted only when files were staged in it.
            string tempFolderFullPath = Path.Combine(Configuration.GetTempDirectoryPath(), Path.GetRandomFileName());

            // The settings indexer is checked for null, so the string-table text is used when the
            // user has no default message; system tokens are stripped before links are appended.
            string message = settings["[SETTINGS]DefaultEmailMessage"] == null ? StringTable.GetString("DEFAULT_EMAIL_MESSAGE_MULTIPLE_WITH_TOKEN") : settings["[SETTINGS]DefaultEmailMessage"];

            message = SystemTokenReplacer.RemoveSystemTokens(db, message);
            List<string> lFilesToZip = new List<string>();
            lFilesToZip.Clear();
            // The writer collects attachments, subject and body, and is handed whole to the export
            // service at the end.
            OutlookWriter outlookWriter = new OutlookWriter(tempFolderFullPath, "");


            //Send to lfdds via LFMobile...
            string[] docIDArray = new string[collection.Count];
            // docIDArray has one slot per basket entry and is filled in order as each entry
            // finishes; an exception stops the method before the array is used.
            int docIDArrayIndex = 0;
            
            foreach (EmailAttachmentInfo ea in collection)
            {
                string fileToZip = string.Empty;

                // The first entry's name feeds the subject line built after the loop.
                if (string.IsNullOrEmpty(firstDocName))
                {
                    firstDocName = ea.documentName;
                }

                if (!repoDict.TryGetValue(ea.repositoryName, out repo))
                {
                    repo = cManager.GetRepositoryByNameEx(ea.repositoryName, false);
                    db = repo.DB;
                }

				// The cast assumes the basket entry is a document and sits outside the try, so a
				// failure here surfaces without the ERROR_EMAIL_ATTACH wrapping.
				LFDocument doc = (LFDocument)webSession.OpenEntries.GetEntry(ea.repositoryName, ea.documentID, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                ILFElectFile elect = doc.ElectFile;

                // A positive version swaps in that version's electronic file, looked up in the
                // version history by the version number itself; zero or negative keeps the current
                // file.
                if (ea.versions > 0)
                {
                    LFDocumentVersion version = doc.VersionControlInfo.VersionHistory.get_Item(ea.versions);
                    elect = version.ElectFile;
                }

                LFDocumentPageStats dps = doc.PageStats;
                List<int> pages = GetAttachmentPageRange(ea, dps.PageCount);
                // Once selections were serialized, every document in the basket needs a "doc_<id>"
                // key, since the dictionary indexer throws KeyNotFoundException for a missing one.
                Dictionary<string, object> selectedWatermarksForDoc = selectedWatermarks == null ? null : selectedWatermarks["doc_" + doc.ID];
                string groupWatermark = userGroupWatermark;
                if (selectedWatermarksForDoc != null && selectedWatermarksForDoc.ContainsKey("selectedGroupWatermark"))
                {
                    groupWatermark = ((string)selectedWatermarksForDoc["selectedGroupWatermark"]);
                }
                /**PAPI**/

                try
                {
                    switch (manager.AttachmentType)
                    {
                        case EmailAttachmentType.FILES:
                            if (ea.attachImage && dps.ImageCount != 0)
                            {
                                // In FILES mode each stream the exporters produce is handed
                                // straight to the writer; text streams produced during image
                                // export are tagged with the "txt" extension.
                                TextExporter.FillTextStream fts = (stream, name) => outlookWriter.AddAttachment(stream, name, "txt");
                                ImageExporter.FillImageStream fis = (stream, name, extension) => outlookWriter.AddAttachment(stream, name, extension);

                                ImageExporter imgExp = new ImageExporter();
                                imgExp.FillDocumentImageStream(doc, pages, dps, manager.DocumentFormat, manager.Password, selectedWatermarksForDoc, fis, fts, System.Web.HttpContext.Current.Session, ea.versions);
                                // Each document whose images fail the checksum adds one formatted
                                // log line and one warning, while the flag stays true for the rest
                                // of the run.
                                hasInvalidChecksum |= imgExp.ChecksumInvalid;
                                if (imgExp.ChecksumInvalid)
                                {
                                    warningLogText.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), doc.FullPath, GetWarningTypeString(InvalidChecksumType.IMAGE));
                                    ++numWarnings;
                                }
                            }
                            if (ea.attachEDoc && !elect.IsEmpty)
                            {

                                string docFileName = doc.Name;
                                // Versioned files take the name from GetNameWithVersion and have
                                // the extension appended after a dot; unversioned ones use
                                // Path.ChangeExtension.
                                if (ea.versions > 0)
                                {
                                    string nameWithVersion = StringUtil.GetNameWithVersion(doc.Name, ea.versions);
                                    docFileName = nameWithVersion;

                                    fileToZip = String.Format("{0}.{1}", StringUtil.RemoveIllegalFileNameChar(docFileName), elect.Extension);

                                }
                                else
                                {
                                    // ChangeExtension replaces whatever follows the last dot, so a
                                    // document named "Report.v1" with a "pdf" file becomes
                                    // "Report.pdf", not "Report.v1.pdf".
                                    fileToZip = Path.ChangeExtension(String.Format("{0}", StringUtil.RemoveIllegalFileNameChar(docFileName)), elect.Extension);
                                }

                                
                                // The whole electronic file is buffered in memory before being
                                // attached.
                                MemoryStream newFileStream = new MemoryStream();
                                LFElectFileReadStream estream = elect.ReadStream;
                                WriteElectFileToStream(estream, newFileStream);
                                DoElectFileChecksumVerification(doc, estream, ref hasInvalidChecksum, ref numWarnings, warningLogText);
                                if (newFileStream.Length > 0)
                                {
                                    // Writing left the position at the end, so rewinding is needed
                                    // or the writer would read an empty stream; empty files are
                                    // never attached.
                                    newFileStream.Seek(0, System.IO.SeekOrigin.Begin);

                                    //for email
                                    outlookWriter.AddAttachment(newFileStream, fileToZip, elect.Extension);
                                }
                            }
                            if (ea.attachText && dps.TextCount > 0)
                            {
                                    TextExporter.FillTextStream fs = (stream, name) => outlookWriter.AddAttachment(stream, name, "txt");
                                    TextExporter.FillDocumentTextStream(doc, pages, fs, System.Web.HttpContext.Current.Session, false, ea.versions);
                            }

                            // Audit events are reported for FILES and ZIP attachments only; the
                            // LINKS branch sends no document content and reports none.
                            CreateAuditEvent(doc, session, pages, groupWatermark);
                            break;
                        case EmailAttachmentType.LINKS:
                            LinkUrlObject linkUrlObj = GetLinkUrlObject(ea, doc, dps, request, session);
                            string link = linkUrlObj.baseUrl;
                            if (!String.IsNullOrEmpty(manager.Profile))
                            {
                                link += "&profile=" + manager.Profile;
                            }
                            link += linkUrlObj.hashValue;

                            if (Util.WebServerUtil.isLFMobileInstalled())
                            {
                                // The mobile link keeps everything from "://" onward and swaps
                                // only the scheme part for the fixed prefix, so it points at the
                                // same path and query as the web link.
                                string lfMobileLink = "lfmobile" + link.Substring(link.IndexOf("://"));
                                message += string.Format("\n\r{0}: \n\r\t{1}: {2}\n\r\t{3}: {4}", doc.Name, StringTable.GetString("OBNEVIO_WEB_ACCESS"), link, StringTable.GetString("OBNEVIO_MOBILE"), lfMobileLink);
                            }
                            else
                            {
                                message += String.Format("\n\r{0}", doc.Name) + ": " + link;
                            }
                            break;
                        case EmailAttachmentType.ZIP:
                            // CreateDirectory does nothing when the folder exists, so running it
                            // for every ZIP attachment is harmless.
                            Directory.CreateDirectory(tempFolderFullPath);
                            
                            
                            if (ea.attachImage && dps.ImageCount != 0)
                            {
                                // Text streams are saved with a .txt extension; when the name is
                                // taken, numbered variants are tried. Example: with "p1.txt"
                                // present the file becomes "p1 (2).txt", then "p1 (3).txt".
                                TextExporter.FillTextStream fts = (stream, name) =>
                                    {
                                        string filePath = Path.Combine(tempFolderFullPath, name);
                                        filePath = Path.ChangeExtension(filePath, ".txt");
                                        string origFileName = Path.GetFileNameWithoutExtension(filePath);
                                        string fileExtension = Path.GetExtension(filePath);
                                        int i = 2;
                                        while (File.Exists(filePath))
                                        {
                                            string tempFileName =
                                                string.Format("{0} ({1}){2}", origFileName, i++, fileExtension);
                                            filePath = Path.Combine(tempFolderFullPath, tempFileName);
                                        }
                                        // FileMode.CreateNew throws if the file exists, which the
                                        // loop above prevents by picking an unused name; both
                                        // streams are closed once the bytes are copied.
                                        FileStream newFileStream = new FileStream(filePath, System.IO.FileMode.CreateNew);
                                        WriteToStream(stream, newFileStream);
                                        stream.Close();
                                        newFileStream.Close();

                                        lFilesToZip.Add(filePath);
                                    };
                                ImageExporter.FillImageStream fis = (stream, name, extension) =>
                                    {
                                        string filePath = Path.Combine(tempFolderFullPath, name);
                                        string origFileName = Path.GetFileNameWithoutExtension(filePath);
                                        string fileExtension = Path.GetExtension(filePath);
                                        int i = 2;
                                        while (File.Exists(filePath))
                                        {
                                            string tempFileName =
                                                string.Format("{0} ({1}){2}", origFileName, i++, fileExtension);
                                            filePath = Path.Combine(tempFolderFullPath, tempFileName);
                                        }
                                        FileStream fileStream = new FileStream(filePath, System.IO.FileMode.CreateNew);
                                        WriteToStream(stream, fileStream);
                                        stream.Close();
                                        fileStream.Close();

                                        lFilesToZip.Add(filePath);
                                    };

                                ImageExporter imgExp = new ImageExporter();
                                // Null is passed as the password here; in ZIP mode the password is
                                // applied to the whole archive below instead.
                                imgExp.FillDocumentImageStream(doc, pages, dps, manager.DocumentFormat, null,
                                                               selectedWatermarksForDoc, fis, fts, System.Web.HttpContext.Current.Session, ea.versions);
                                hasInvalidChecksum |= imgExp.ChecksumInvalid;
                                if (imgExp.ChecksumInvalid)
                                {
                                    warningLogText.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), doc.FullPath, GetWarningTypeString(InvalidChecksumType.IMAGE));
                                    ++numWarnings;
                                }
                            }
                            if (ea.attachEDoc && !elect.IsEmpty)
                            {
                                
                                // Electronic files get their own staged copy in the temp folder
                                // under a sanitized name, renamed on collision in the same way as
                                // the callbacks.
                                fileToZip = Path.ChangeExtension(String.Format("{0}", StringUtil.RemoveIllegalFileNameChar(doc.Name)), elect.Extension);
                                var filePath = Path.Combine(tempFolderFullPath, fileToZip);
                                string origFileName = Path.GetFileNameWithoutExtension(filePath);
                                string fileExtension = Path.GetExtension(filePath);
                                int i = 2;
                                while (File.Exists(filePath))
                                {
                                    string tempFileName =
                                        string.Format("{0} ({1}){2}", origFileName, i++, fileExtension);
                                    filePath = Path.Combine(tempFolderFullPath, tempFileName);
                                }
                                FileStream newFileStream = new FileStream(filePath, System.IO.FileMode.CreateNew);
                                LFElectFileReadStream estream = elect.ReadStream;
                                // The byte count returned by the copy decides inclusion, so an
                                // empty electronic file is left on disk but never zipped.
                                long docSize = WriteElectFileToStream(estream, newFileStream);
                                newFileStream.Close();
                                DoElectFileChecksumVerification(doc, estream, ref hasInvalidChecksum, ref numWarnings, warningLogText);

                                if (docSize > 0)
                                {
                                    lFilesToZip.Add(filePath);
                                }
                            }
                            if (ea.attachText && dps.TextCount > 0)
                            {
                                //stage all the text files as .txt files.
                                TextExporter.FillTextStream fs = (stream, name) =>
                                {
                                    string filePath = Path.Combine(tempFolderFullPath, name);
                                    if (Path.GetExtension(filePath) != ".txt")
                                    {
                                        if (string.IsNullOrEmpty(Path.GetExtension(filePath)))
                                        {
                                            filePath = Path.ChangeExtension(filePath, ".txt");
                                        }
                                        else
                                        {
                                            filePath += ".txt";
                                        }
                                    }
                                    string origFileName = Path.GetFileNameWithoutExtension(filePath);
                                    string fileExtension = Path.GetExtension(filePath);
                                    int i = 2;
                                    while (File.Exists(filePath))
                                    {
                                        string tempFileName =
                                            string.Format("{0} ({1}){2}", origFileName, i++, fileExtension);
                                        filePath = Path.Combine(tempFolderFullPath, tempFileName);
                                    }
                                    FileStream newFileStream = new FileStream(filePath, System.IO.FileMode.CreateNew);
                                    WriteToStream(stream, newFileStream);
                                    stream.Close();
                                    newFileStream.Close();

                                    lFilesToZip.Add(filePath);
                                };


                                TextExporter.FillDocumentTextStream(doc, pages, fs, System.Web.HttpContext.Current.Session, false, ea.versions);
                            }

                            CreateAuditEvent(doc, session, pages, groupWatermark);
                            break;
                    }
                    //Simple-Send to lfdds via lfmobile
                    docIDArray[docIDArrayIndex] = ea.documentID.ToString();
                    docIDArrayIndex++;

                }
                catch (Exception ex)
                {
                    string exString = string.Format(StringTable.GetString("ERROR_EMAIL_ATTACH"), doc.Name, ex.Message);
                    throw new Exception(exString);
                }

            }

            // A single zip is built only when something was staged; each file is read whole,
            // deleted from disk and written as an entry, at compression level 5 on the library's
            // 0-9 scale.
            if (lFilesToZip.Count > 0)
            {
                var zipStream = new MemoryStream();
                string zipPath = Path.Combine(tempFolderFullPath, ZIP_FILE_NAME);
                FileStream tempFileStream = System.IO.File.Create(zipPath);
                ZipOutputStream zipOut = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(tempFileStream);
                zipOut.SetLevel(5);
                if (!string.IsNullOrEmpty(manager.Password))
                {
                    // Setting Password makes the library encrypt the entries written after this
                    // point, which is every entry of this archive.
                    zipOut.Password = manager.Password;
                }
                int zipEntryIndex = 0;
                foreach (string fileToZip in lFilesToZip)
                {
                    FileStream fileStream = File.OpenRead(fileToZip);
                    // The buffer is sized to the whole file, so a staged file is held in memory in
                    // full while its entry is written.
                    var buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, buffer.Length);
                    // GetSanitizedZipName receives the full staged path and a running index by
                    // reference, which it may advance from one entry to the next.
                    string zipName = StringUtil.GetSanitizedZipName(fileToZip, ref zipEntryIndex);
                    ZipEntry entry = new ZipEntry(zipName);
                    entry.DateTime = DateTime.Now;
                    entry.Size = fileStream.Length;
                    fileStream.Close();
                    try
                    {
                        // The bytes are already in the buffer, so the staged file can go; a failed
                        // delete is ignored because the folder delete below removes any leftovers.
                        File.Delete(fileToZip);
                    }
                    catch (Exception)
                    { }
                    zipOut.PutNextEntry(entry);
                    zipOut.Write(buffer, 0, buffer.Length);
                }
                zipOut.Finish();
                zipOut.Close();
                tempFileStream.Close();
                // Reading the zip back into memory lets the temp folder be deleted right after,
                // since the writer no longer needs the file.
                outlookWriter.AddAttachment(File.ReadAllBytes(zipPath), ZIP_FILE_NAME, "zip");
            }
            // Only a ZIP run with staged files creates the folder, so the delete is skipped
            // otherwise.
            if (lFilesToZip.Count > 0)
            {
                try
                {
                    Directory.Delete(tempFolderFullPath, true);
                }
                catch (Exception)
                { }
            }

            //email message footnote
            string lastLine = null;
            // The footer comes from the user setting or the string table and is separated from the
            // body by a dashed rule.
            lastLine = settings["[SETTINGS]DefaultEmailFooter"] ?? StringTable.GetString("SENT_BY_USER_TOKEN_FROM_LFWA");
            lastLine = SystemTokenReplacer.RemoveSystemTokens(db, lastLine);
            message += "\n\r------------\n\r"+lastLine;

            //add subject and message body to pass to lfdds
            if (string.IsNullOrEmpty(firstDocName))
            {
                outlookWriter.Subject = StringTable.GetString("WEB_ACCESS");
            }
            else
            {
                // collection is the live basket, so its Count must be read here, before
                // ClearAttachments empties it; one entry picks the single-document subject format,
                // any other count the multiple one.
                outlookWriter.Subject = string.Format(StringTable.GetString((collection.Count == 1 ? "DEFAULT_EMAIL_SUBJECT_SINGLE" : "DEFAULT_EMAIL_SUBJECT_MULTIPLE")), firstDocName);
            }

            outlookWriter.Body = message;

            // Clearing before the export is fine because docIDArray and the writer already hold
            // all the data; it also resets AttachmentType and Password.
            manager.ClearAttachments();

            //Send to lfdds via LFMobile
            int emailID = ExportServiceManager.Instance.StartMsgExport(repositoryName, docIDArray, outlookWriter, true);

            if (numWarnings > 0)
            {
                // The log is written only when at least one mismatch was counted; warningCount
                // reports the same number to the caller.
                string warningTextLogFile = Path.Combine(Configuration.GetTempDirectoryPath(), StringUtil.GetLogPathByToken(session.SessionID, emailID.ToString()));
                File.WriteAllText(warningTextLogFile, warningLogText.ToString());
            }

            warningCount = numWarnings;
            return emailID;
        }

        /// <summary>
        /// A document without a stored checksum is never flagged; otherwise a mismatch sets the
        /// flag, appends one log line and adds one warning.
        /// </summary>
        private static void DoElectFileChecksumVerification(LFDocument doc, LFElectFileReadStream stream, ref bool hasInvalidChecksum, ref int numWarnings, StringBuilder warningLogText)
        {
            string encodedCheckSum = stream.StoredChecksum;
            if (!(string.IsNullOrEmpty(encodedCheckSum)))
            {
                // string.Equals compares ordinally and case-sensitively, so checksums differing
                // only in letter case count as a mismatch.
                bool checkSumMismatch = !string.Equals(encodedCheckSum, stream.ComputedChecksum);
                hasInvalidChecksum |= checkSumMismatch;
                if (checkSumMismatch)
                {
                    warningLogText.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), doc.FullPath, GetWarningTypeString(InvalidChecksumType.EDOC));
                    ++numWarnings;
                }
            }
        }

        /// <summary>
        /// Returns 0 when the message was sent at once, or a random positive token when checksum
        /// problems caused it to be held in the pending dictionary.
        /// </summary>
        public static int SendEmail(String repositoryName, HttpRequest request, System.Web.SessionState.HttpSessionState session, out int warningCount)
        {
            int token = 0;
            int numWarnings = 0;
            bool hasInvalidChecksum = false;

            StringBuilder warningLogText = new StringBuilder();

            WebAccessSession webSession = WebAccessSession.GetSessionObject();
            ConnectionManager cManager = webSession.ConnectionManager;

            Dictionary<string, Repository> repoDict = new Dictionary<string, Repository>(StringComparer.CurrentCultureIgnoreCase);
            Repository repo = repoDict[repositoryName] = cManager.GetRepositoryByNameEx(repositoryName, false);
            LFDatabase db = repo.DB;
            LFConnection conn = repo.Conn;
            UserSettings.UserSettings settings = webSession.ConnectionManager.GetUserSettings(repo);
            /**PAPI**/
            LFSO91Lib.ILFGroupWatermarks gus = conn.GetEffectiveWatermarks();
            EmailBasketManager manager = GetManager(session);
            ICollection<EmailAttachmentInfo> collection = manager.GetAttachments();
            int gwCount = gus.Count;

            string userGroupWatermark = "";

            if (gwCount == 1)
            {
                userGroupWatermark = gus[1].ToString();
            }

            Dictionary<string, Dictionary<string, object>> selectedWatermarks = null;
            var jsSerializer = new JavaScriptSerializer();
            if (!string.IsNullOrEmpty(manager.m_serializedSelectedWatermarks))
            {
                object selectedWatermarksObj = jsSerializer.DeserializeObject(manager.m_serializedSelectedWatermarks);
                selectedWatermarks = jsSerializer.ConvertToType<Dictionary<string, Dictionary<string, object>>>(selectedWatermarksObj);
            }

            MailMessage message = new MailMessage();
            try
            {
                MailSettings mailSettings = Configuration.GetConfiguration().MailSettings;
                // The sender address always comes from the mail settings; the display name falls
                // back to the string table when none is configured.
                message.From = new MailAddress(mailSettings.ReplyEmail, (String.IsNullOrEmpty(mailSettings.ReplyDisplayName) ? StringTable.GetString("WA_FROM_DISPLAY_NAME") : mailSettings.ReplyDisplayName));

                string[] emails = manager.m_to.Split(";,".ToCharArray());
                foreach (string email in emails)
                {
                    if (!String.IsNullOrEmpty(email))
                    {
                        message.To.Add(new MailAddress(email));
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure building sender or recipients, such as a malformed address, is
                // converted by ErrorHandler.Standardize before anything is exported.
                throw ErrorHandler.Standardize(e);
            }
            message.SubjectEncoding = Encoding.UTF8;
            message.Subject = manager.m_subject;

            // The body is the user's composed text plus the footer, joined by "\n\n", which the
            // LINKS branch later turns into line breaks and a rule.
            string messageBody = manager.m_message;

            /* add email footnote to the message here */
            string lastLine = null;
            lastLine = settings["[SETTINGS]DefaultEmailFooter"] ?? StringTable.GetString("SENT_BY_USER_TOKEN_FROM_LFWA");
            lastLine = SystemTokenReplacer.RemoveSystemTokens(db, lastLine);
            messageBody += "\n\n------------\n\n" + lastLine;

            message.Body = messageBody;

            // A random folder under the configured temp directory, used only by the ZIP branch and
            // kept alive when the message is deferred.
            string tempFolderFullPath = Path.Combine(Configuration.GetTempDirectoryPath(), Path.GetRandomFileName());

            List<string> lFilesToZip = new List<string>();
            lFilesToZip.Clear();

            foreach (EmailAttachmentInfo ea in collection)
            {
                string fileToZip = string.Empty;

                if (!repoDict.TryGetValue(ea.repositoryName, out repo))
                {
                    repo = cManager.GetRepositoryByNameEx(ea.repositoryName, false);
                    db = repo.DB;
                }

				LFDocument doc = (LFDocument)webSession.OpenEntries.GetEntry(ea.repositoryName, ea.documentID, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                ILFElectFile elect = doc.ElectFile;
                LFDocumentPageStats dps = doc.PageStats;
                List<int> pages = GetAttachmentPageRange(ea, dps.PageCount);
                Dictionary<string, object> selectedWatermarksForDoc = selectedWatermarks == null ? null : selectedWatermarks["doc_" + doc.ID];

                string groupWatermark = userGroupWatermark;
                if (selectedWatermarksForDoc != null && selectedWatermarksForDoc.ContainsKey("selectedGroupWatermark"))
                {
                    groupWatermark = ((string)selectedWatermarksForDoc["selectedGroupWatermark"]);
                }
                /**PAPI**/

                switch (manager.m_attachmentType)
                {
                    case EmailAttachmentType.FILES:
                        if (ea.attachImage && dps.ImageCount != 0)
                        {
                            // Text from image export is renamed to .txt via ChangeExtension, while
                            // image attachments keep the name the exporter gives.
                            TextExporter.FillTextStream fts = (stream, name) => message.Attachments.Add(new Attachment(stream, Path.ChangeExtension(name, ".txt")));
                            ImageExporter.FillImageStream fis = (stream, name, extension) => message.Attachments.Add(new Attachment(stream, name));


                            ImageExporter imgExp = new ImageExporter();
                            imgExp.FillDocumentImageStream(doc, pages, dps, manager.DocumentFormat, manager.Password, selectedWatermarksForDoc, fis, fts, System.Web.HttpContext.Current.Session, ea.versions);
                            hasInvalidChecksum |= imgExp.ChecksumInvalid;
                            if (imgExp.ChecksumInvalid)
                            {
                                warningLogText.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), doc.FullPath, GetWarningTypeString(InvalidChecksumType.IMAGE));
                                ++numWarnings;
                            }
                        }
                        if (ea.attachEDoc && !elect.IsEmpty)
                        {
                            // The electronic file attached here is the document's current one and
                            // the name comes from ChangeExtension; the entry's version is not
                            // consulted for this part.
                            fileToZip = Path.ChangeExtension(String.Format("{0}", StringUtil.RemoveIllegalFileNameChar(doc.Name)), elect.Extension);
                            
                                MemoryStream newFileStream = new MemoryStream();
                                LFElectFileReadStream estream = elect.ReadStream;
                                WriteElectFileToStream(estream, newFileStream);
                                DoElectFileChecksumVerification(doc, estream, ref hasInvalidChecksum, ref numWarnings, warningLogText);
                                // Only non-empty files are attached, and the stream is rewound
                                // first so the attachment reads from the start.
                                if (newFileStream.Length > 0)
                                {
                                    newFileStream.Seek(0, System.IO.SeekOrigin.Begin);
                                    message.Attachments.Add(new Attachment(newFileStream, fileToZip));
                                }
                            
                        }
                        if (ea.attachText && dps.TextCount > 0)
                        {
                            TextExporter.FillTextStream fs = (stream, name) =>
                            {
                                // Names are made to end in .txt. Example: "notes" becomes
                                // "notes.txt", "page.tif" becomes "page.tif.txt", and "a.txt"
                                // stays as it is.
                                if (Path.GetExtension(name) != ".txt")
                                {
                                    if (string.IsNullOrEmpty(Path.GetExtension(name)))
                                    {
                                        name = Path.ChangeExtension(name, ".txt");
                                    }
                                    else
                                    {
                                        name += ".txt";
                                    }
                                }
                                message.Attachments.Add(new Attachment(stream, name));
                            };
                            TextExporter.FillDocumentTextStream(doc, pages, fs, System.Web.HttpContext.Current.Session, false, ea.versions);
                        }

                        CreateAuditEvent(doc, session, pages, groupWatermark);
                        break;
                    case EmailAttachmentType.LINKS:
                        // The pattern finds bracketed name-and-link tokens in the user's body that
                        // match this attachment's URL, and ReplaceWithAnchor turns each into an
                        // anchor tag.
                        Regex r = new Regex(GetLinkRegEx(ea, doc, dps, request, session));
                        MatchEvaluator mEvaluator = new MatchEvaluator(ReplaceWithAnchor);
                        message.Body = r.Replace(message.Body, mEvaluator);
                        // Runs once per attachment but is harmless when repeated: after the first
                        // pass no line breaks remain to convert.
                        message.Body = message.Body.Replace("\r\n", "<br/>");

                        // Mac mail replaces '\r' with '\n'
                        message.Body = message.Body.Replace("\n", "<br/>");
                        // The footer separator "\n\n------------\n\n" has by now become
                        // "<br/><br/>------------<br/><br/>", and this swaps its middle for a
                        // horizontal rule.
                        message.Body = message.Body.Replace("------------<br/>", "<hr/>");
                        // The body becomes HTML as soon as any LINKS attachment is processed.
                        message.IsBodyHtml = true;
                        break;
                    case EmailAttachmentType.ZIP:
                        Directory.CreateDirectory(tempFolderFullPath);

                        if (ea.attachImage && dps.ImageCount != 0)
                        {
                            TextExporter.FillTextStream fts = (stream, name) =>
                            {
                                // The first path is tried as given, while renamed candidates on
                                // collision are built from the sanitized file name and extension.
                                int i = 2;
                                string filePath = Path.Combine(tempFolderFullPath, name);
                                filePath = Path.ChangeExtension(filePath, ".txt");
                                string sanLimitedFileName = StringUtil.RemoveIllegalFileNameChar(name);
                                string sanitizedFileName = Path.GetFileNameWithoutExtension(sanLimitedFileName);
                                string sanitizedExtension = Path.GetExtension(sanLimitedFileName);
                                while (File.Exists(filePath))
                                {
                                    string tempFileName =
                                           string.Format("{0} ({1}){2}", sanitizedFileName, i++, sanitizedExtension);
                                    filePath = Path.Combine(tempFolderFullPath, tempFileName);
                                }
                                FileStream newFileStream = new FileStream(filePath, System.IO.FileMode.CreateNew);
                                WriteToStream(stream, newFileStream);
                                stream.Close();
                                newFileStream.Close();

                                lFilesToZip.Add(filePath);
                            };
                            ImageExporter.FillImageStream fis = (stream, name, extension) =>
                            {
                                string filePath = Path.Combine(tempFolderFullPath, name);
                                int i = 2;
                                string sanLimitedFileName = StringUtil.RemoveIllegalFileNameChar(name);
                                string sanitizedFileName = Path.GetFileNameWithoutExtension(sanLimitedFileName);
                                string sanitizedExtension = Path.GetExtension(sanLimitedFileName);
                                while (File.Exists(filePath))
                                {
                                    string tempFileName =
                                        string.Format("{0} ({1}){2}", sanitizedFileName, i++, sanitizedExtension);
                                    filePath = Path.Combine(tempFolderFullPath, tempFileName);
                                }
                                FileStream fileStream = new FileStream(filePath, System.IO.FileMode.CreateNew);
                                WriteToStream(stream, fileStream);
                                stream.Close();
                                fileStream.Close();

                                lFilesToZip.Add(filePath);
                            };

                            ImageExporter imgExp = new ImageExporter();
                            imgExp.FillDocumentImageStream(doc, pages, dps, manager.DocumentFormat, null, selectedWatermarksForDoc, fis, fts, System.Web.HttpContext.Current.Session, ea.versions);
                            hasInvalidChecksum |= imgExp.ChecksumInvalid;
                            if (imgExp.ChecksumInvalid)
                            {
                                warningLogText.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), doc.FullPath, GetWarningTypeString(InvalidChecksumType.IMAGE));
                                ++numWarnings;
                            }
                        }
                        // Unlike images, electronic files need the actual files, so stage the electronic files to a temp folder
                        if (ea.attachEDoc && !elect.IsEmpty)
                        {
                            fileToZip = Path.ChangeExtension(String.Format("{0}", StringUtil.RemoveIllegalFileNameChar(doc.Name)), elect.Extension);
                            var filePath = Path.Combine(tempFolderFullPath, fileToZip);
                            int i = 2;
                            string sanLimitedFileName = StringUtil.RemoveIllegalFileNameChar(fileToZip);
                            string sanitizedFileName = Path.GetFileNameWithoutExtension(sanLimitedFileName);
                            string sanitizedExtension = Path.GetExtension(sanLimitedFileName);
                            while (File.Exists(filePath))
                            {
                                string tempFileName =
                                        string.Format("{0} ({1}){2}", sanitizedFileName, i++, sanitizedExtension);
                                filePath = Path.Combine(tempFolderFullPath, tempFileName);
                            }
                            FileStream newFileStream = new FileStream(filePath, System.IO.FileMode.CreateNew);
                            LFElectFileReadStream estream = elect.ReadStream;
                            // Only files that produced bytes are queued for the zip, as in
                            // GenerateMsgFile.
                            long docSize = WriteElectFileToStream(estream, newFileStream);
                            newFileStream.Close();
                            DoElectFileChecksumVerification(doc, estream, ref hasInvalidChecksum, ref numWarnings, warningLogText);

                            if (docSize > 0)
                            {
                                lFilesToZip.Add(filePath);
                            }
                        }
                        if (ea.attachText && dps.TextCount > 0)
                        {
                            TextExporter.FillTextStream fs = (stream, name) =>
                            {
                                string filePath = Path.Combine(tempFolderFullPath, name);
                                filePath = Path.ChangeExtension(filePath, ".txt");
                                int i = 2;
                                string sanLimitedFileName = StringUtil.RemoveIllegalFileNameChar(name);
                                string sanitizedFileName = Path.GetFileNameWithoutExtension(sanLimitedFileName);
                                string sanitizedExtension = Path.GetExtension(sanLimitedFileName);
                                while (File.Exists(filePath))
                                {
                                    string tempFileName =
                                            string.Format("{0} ({1}){2}", sanitizedFileName, i++, sanitizedExtension);
                                    filePath = Path.Combine(tempFolderFullPath, tempFileName);
                                }
                                FileStream newFileStream = new FileStream(filePath, System.IO.FileMode.CreateNew);
                                WriteToStream(stream, newFileStream);
                                stream.Close();
                                newFileStream.Close();

                                lFilesToZip.Add(filePath);
                            };
                            TextExporter.FillDocumentTextStream(doc, pages, fs, System.Web.HttpContext.Current.Session, false, ea.versions);
                        }

                        CreateAuditEvent(doc, session, pages, groupWatermark);
                        break;
                }
            }

            // Same zip building as GenerateMsgFile, except the zip is attached by path, so the
            // file must exist until the message is sent; that is why the folder is kept for a
            // deferred message.
            if (lFilesToZip.Count > 0)
            {
                var zipStream = new MemoryStream();
                string zipPath = Path.Combine(tempFolderFullPath, ZIP_FILE_NAME);
                FileStream tempFileStream = System.IO.File.Create(zipPath);
                ZipOutputStream zipOut = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(tempFileStream);

                zipOut.SetLevel(5);
                if (!string.IsNullOrEmpty(manager.m_password))
                {
                    zipOut.Password = manager.m_password;
                }
                int zipEntryIndex = 0;
                foreach (string fileToZip in lFilesToZip)
                {
                    FileStream fileStream = File.OpenRead(fileToZip);
                    var buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, buffer.Length);
                    string zipName = StringUtil.GetSanitizedZipName(fileToZip, ref zipEntryIndex);
                    ZipEntry entry = new ZipEntry(zipName);
                    entry.DateTime = DateTime.Now;
                    entry.Size = fileStream.Length;
                    fileStream.Close();
                    try
                    {
                        File.Delete(fileToZip);
                    }
                    catch (Exception)
                    { }
                    zipOut.PutNextEntry(entry);
                    zipOut.Write(buffer, 0, buffer.Length);
                }
                zipOut.Finish();
                zipOut.Close();
                tempFileStream.Close();
                message.Attachments.Add(new Attachment(zipPath));
            }

            bool holdOnToInvalidEmails = true;
            // Messages are held only when a checksum failed and the hidden-dialog setting is not
            // the string "6"; a missing setting also holds them.
            holdOnToInvalidEmails = !string.Equals(settings["[HIDDENDIALOGS]IgnoreBadEmailChecksum"], "6");

            if (hasInvalidChecksum && holdOnToInvalidEmails)
            {
                // The deferred entry keeps the message, its temp folder and the staged-file count
                // so the folder can be removed when the message is later sent or discarded.
                DeferredEmailMsg deferred = new DeferredEmailMsg(message, tempFolderFullPath, lFilesToZip.Count);
                byte[] tokenBytes = new byte[4];
                using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                {
                    rng.GetBytes(tokenBytes);
                }
                // Masking with int.MaxValue clears the sign bit, so the token is never negative.
                // Example: random bits read as -5 (0xFFFFFFFB) become 2147483643.
                token = BitConverter.ToInt32(tokenBytes, 0) & int.MaxValue;
                String warningTextLogFile = Path.Combine(Configuration.GetTempDirectoryPath(), StringUtil.GetLogPathByToken(session.SessionID, token.ToString()));
                File.WriteAllText(warningTextLogFile, warningLogText.ToString());
                // Dictionary.Add throws ArgumentException if the same token is already pending.
                m_pendingEmails.Add(token, deferred);
            }
            else
            {
                // Only the direct-send path clears the basket and temp folder here; a deferred
                // message leaves both until the token is used.
                SmtpClient smtpClient = GetSmtpClient();
                smtpClient.Send(message);
                GetManager(session).ClearAttachments();

                if (lFilesToZip.Count > 0)
                {
                    try
                    {
                        Directory.Delete(tempFolderFullPath, true);
                    }
                    catch (Exception)
                    { }
                }
            }

            warningCount = numWarnings;
            return token;
        }

        /// <summary>
        /// Reports a view audit event with no page range and no group watermark, which falls back
        /// to the document's tag watermarks only.
        /// </summary>
        private static void CreateAuditEvent(LFDocument doc, System.Web.SessionState.HttpSessionState session)
        {
            CreateAuditEvent(doc, session, null, String.Empty);
        }

        private static void CreateAuditEvent(LFDocument doc, System.Web.SessionState.HttpSessionState session, List<int> pages, String auditGroupWatermark)
        {
            LFDatabase db = doc.Database;

            // Nothing is recorded unless the connection audits the view event class.
            Boolean auditing = db.CurrentConnection.get_IsEventClassAudited(Audit_Event_Class.ECLASS_VIEW);
            if (!auditing)
            {
                return;
            }

            LFSO91Lib.ILFCollection auditReasons = GetExportAuditReasons(db, Audit_Event.AUDIT_EVENT_VIEW);
            EmailBasketManager manager = GetManager(session);
            int auditReason = -1;
            // TryParse sets 0 when AuditReason is null or not a number, so the -1 above never
            // survives; a reason is attached only when an offered reason has the resulting ID.
            int.TryParse(manager.AuditReason, out auditReason);

            LFAuditEvent myAuditEvent = new LFAuditEvent();
            foreach (LFAuditReason ar in auditReasons)
            {
                if (ar.ID == auditReason)
                {
                    myAuditEvent.SetAuditReason(ar);
                    break;
                }
            }
            myAuditEvent.EventType = Audit_Event.AUDIT_EVENT_VIEW;
            if (doc != null && doc.ElectFile != null && !string.IsNullOrEmpty(doc.ElectFile.Extension))
            {
                myAuditEvent.Format = doc.ElectFile.Extension;
            }

            // Electronic-file attachments pass null pages; the range is set only when the
            // tokenizer returns a non-empty string.
            string range = RangeTokenizer.ConvertListToRange(pages);
            if (!String.IsNullOrEmpty(range))
            {
                myAuditEvent.PageRange = range;
            }

            // Watermark text is the group watermark first, then every tag watermark string from
            // the 1-based listing, joined by "\r". Example: group "CONF" and tags "A", "B" give
            // "CONF\rA\rB".
            ILFTagWatermarkListing wms = doc.GetTagWatermarks();
            if (!string.IsNullOrEmpty(auditGroupWatermark) || (wms != null && wms.RowCount > 0))
            {
                List<string> watermark = new List<string>();
                if (!string.IsNullOrEmpty(auditGroupWatermark))
                {
                    watermark.Add(auditGroupWatermark);
                }

                if (wms != null && wms.RowCount > 0)
                {
                    for (int i = 1; i <= wms.RowCount; i++)
                    {
                        watermark.Add(wms.get_DatumByColType(i, Tag_Column.COLTYPE_TAG_STRING).ToString());
                    }
                }
                myAuditEvent.Watermark = string.Join("\r", watermark.ToArray());
            }

            myAuditEvent.ReportAuditEvent(doc, manager.AuditComment);
        }

        /// <summary>
        /// Copies the electronic file in 256 KiB reads until DataLength bytes have been read and
        /// returns the count; the stream is closed even on failure. Example: 600000 bytes arrive as
        /// 262144, 262144 and 75712 when each read returns a full chunk.
        /// </summary>
        private static long WriteElectFileToStream(LFElectFileReadStream stream, Stream outStream)
        {
            long docSize = stream.DataLength;
            long docBytesRead = 0;
            int bytesPerRead = 0x40000;
            stream.Open();

            try
            {
                while (docBytesRead < docSize)
                {
                    byte[] nextBytes = (byte[])(stream.ReadData(bytesPerRead));
                    int byteCount = nextBytes.Length;
                    outStream.Write(nextBytes, 0, nextBytes.Length);
                    docBytesRead += byteCount;
                }
            }
            finally
            {
                stream.Close();
            }
            return docBytesRead;
        }

        /// <summary>
        /// Copies from the current position until Read returns 0, using a 256 KiB buffer; neither
        /// stream is rewound or closed here.
        /// </summary>
        private static void WriteToStream(Stream readStream, Stream writeStream)
        {
            int BUFFER_LENGTH = 256 * 1024;
            Byte[] buffer = new Byte[BUFFER_LENGTH];
            int actualBytesRead = readStream.Read(buffer, 0, BUFFER_LENGTH);
            while (actualBytesRead > 0)
            {
                writeStream.Write(buffer, 0, actualBytesRead);
                actualBytesRead = readStream.Read(buffer, 0, BUFFER_LENGTH);
            }
        }

        private static LFSO91Lib.ILFCollection GetExportAuditReasons(LFDatabase db, Audit_Event ae)
        {
            LFConnection conn = db.CurrentConnection;
            LFSO91Lib.ILFCollection reasons = conn.GetAvailableAuditReasons(ae);
            return reasons;
        }

        /// <summary>
        /// Builds a pattern matching "[name:" followed by this attachment's link. With
        /// WebServerUtil.isLFMobileInstalled true it matches both the labelled web link and the
        /// labelled mobile link; otherwise only "\[(.*):(url)\]", which gives the name in group 1
        /// and the URL in group 2.
        /// </summary>
        private static string GetLinkRegEx(EmailAttachmentInfo ea, LFDocument doc, LFDocumentPageStats dps, HttpRequest request, System.Web.SessionState.HttpSessionState session)
        {
            LinkUrlObject linkUrlObj = GetLinkUrlObject(ea, doc, dps, request, session);
            string regex = String.Empty;
            if (Util.WebServerUtil.isLFMobileInstalled())
            {
                // Only "?" is escaped, and an optional "&profile=" group is placed between the
                // base URL and the hash so links with or without a profile both match.
                string baseUrl = linkUrlObj.baseUrl.Replace("?", "\\?") + "(&profile=.*)?" + linkUrlObj.hashValue;
                string lfMobileUrl = "lfmobile" + baseUrl.Substring(baseUrl.IndexOf("://"));
                // With labels free of parentheses the groups are: 1 name, 2 filler, 3 web label, 4
                // web URL, 5 its profile, 6 filler, 7 mobile label, 8 mobile URL, 9 its profile,
                // which is the numbering ReplaceWithAnchor reads.
                regex = string.Format("{0}[(.*):(\n|\r|\t|.)*({1})-{0}[({2}){0}](\n|\r|\t|.)*({3})-{0}[({4}){0}]{0}]", @"\", StringTable.GetString("OBNEVIO_WEB_ACCESS"), baseUrl, StringTable.GetString("OBNEVIO_MOBILE"), lfMobileUrl);
            }
            else
            {
                regex = string.Format("{1}[(.*):({0}){1}]", linkUrlObj.baseUrl.Replace("?", "\\?") + "(&profile=.*)?" + linkUrlObj.hashValue, @"\");
            }
            return regex;
        }

        /// <summary>
        /// Builds a viewer link into the pages view, or a direct electronic-file link, and records
        /// which one it chose in ea.openBrowser, changing the basket entry itself.
        /// </summary>
        private static LinkUrlObject GetLinkUrlObject(EmailAttachmentInfo ea, LFDocument doc, LFDocumentPageStats dps, HttpRequest request, System.Web.SessionState.HttpSessionState session)
        {
            LinkUrlObject linkUrlObj = new LinkUrlObject();
            string pageName = string.Empty;
            string repoName = ea.repositoryName;
            int docId = ea.documentID;
            LFSO91Lib.ILFElectFile electFile = doc.ElectFile;
            if (ea.attachEDoc && !electFile.IsEmpty)
            {
                ea.openBrowser = false;
            }
            else
            {
                ea.openBrowser = true;
            }

            if (ea.openBrowser)
            {
                pageName = GetIndexPageName(request);
                linkUrlObj.baseUrl = String.Format("{0}{1}?db={2}", GetBasePath(request, session), pageName, repoName);
                // Any version other than -1, zero included, is written into the link.
                if (ea.versions != -1)
                {
                    linkUrlObj.hashValue = String.Format(@"#id={0};view=pages;version={1}", docId, ea.versions);
                }
                else
                {
                    linkUrlObj.hashValue = String.Format(@"#id={0};view=pages", docId);
                }

                int page = 1;
                // Only the first number of the range is used, and only when it is above 1.
                // Example: "3-5,8" adds ";page=3", while "1-4" adds nothing.
                string[] range = ea.pageRange.Split("-,".ToCharArray());
                if ((range.Length > 0) && Int32.TryParse(range[0], out page) && page > 1)
                {
                    linkUrlObj.hashValue += String.Format(@";page={0}", page);
                }
            }
            else
            {
                // This branch is reached only for electronic files with content, so pageName is
                // always set before the URL is built.
                if (ea.attachEDoc && !(electFile.IsEmpty))
                {
                    pageName = GetElectPageName(request);
                }
                if (ea.versions != -1)
                {
                    linkUrlObj.baseUrl = String.Format("{0}{1}?db={2}&id={3};version={4}", GetBasePath(request, session), pageName, repoName, docId, ea.versions);
                }
                else
                {
                    linkUrlObj.baseUrl = String.Format("{0}{1}?db={2}&id={3}", GetBasePath(request, session), pageName, repoName, docId);
                }
            }

            return linkUrlObj;
        }

        /// <summary>
        /// Both the "is" query value and a referrer are needed to pick the .htm page; missing
        /// either gives the .aspx page. GetElectPageName and GetBasePath apply the same test.
        /// </summary>
        private static string GetIndexPageName(HttpRequest request)
        {
            if (String.IsNullOrEmpty(request.QueryString["is"])
                || (request.UrlReferrer == null))
            {
                return "Index.aspx";
            }
            else
            {
                return "Index.htm";
            }
        }

        private static string GetElectPageName(HttpRequest request)
        {
            if (String.IsNullOrEmpty(request.QueryString["is"])
                || (request.UrlReferrer == null))
            {
                return "ElectronicFile.aspx";
            }
            else
            {
                return "ElectronicFile.htm";
            }
        }

        private static string GetBasePath(HttpRequest request, System.Web.SessionState.HttpSessionState session)
        {
            string basePath;
            if (String.IsNullOrEmpty(request.QueryString["is"])
                || (request.UrlReferrer == null))
            {
                basePath = (request.Url.Scheme + "://" + request.Url.Authority + request.ApplicationPath);
            }
            else if (session["StaticBaseUrl"] != null)
            {
                // The static base URL is taken from the session only under the .htm condition;
                // when it is absent the request URL is used as in the first branch.
                basePath = (String)session["StaticBaseUrl"];
            }
            else
            {
                // this should not have happened
                basePath = (request.Url.Scheme + "://" + request.Url.Authority + request.ApplicationPath);
            }

            //make sure that it ends with /
            if (!basePath.EndsWith("/"))
            {
                basePath += "/";
            }

            return basePath;
        }

        /// <summary>
        /// Replaces a matched token with anchors, using the group numbering built by GetLinkRegEx;
        /// if fewer groups exist than expected, the matched text is returned unchanged.
        /// </summary>
        private static string ReplaceWithAnchor(Match m)
        {
            string replace = m.Groups[0].Value;
            if (Util.WebServerUtil.isLFMobileInstalled())
            {
                if (m.Groups.Count >= 9)
                {
                    string urlValue1 = m.Groups[4].Value;
                    string rValue1 = m.Groups[3].Value;
                    string urlValue2 = m.Groups[8].Value;
                    string rValue2 = m.Groups[7].Value;
                    string name = m.Groups[1].Value;
                    // Produces the name followed by the web anchor (label 3, URL 4) and the mobile
                    // anchor (label 7, URL 8).
                    replace = string.Format("{0}: <a href=\"{1}\">{2}</a> <a href=\"{3}\">{4}</a> ", name, urlValue1, rValue1, urlValue2, rValue2);
                }
            }
            else 
            {
                if (m.Groups.Count >= 3)
                {
                    string url = m.Groups[2].Value;
                    string repositoryName = m.Groups[1].Value;
                    replace = string.Format("<a href=\"{0}\">{1}</a>", url, repositoryName);
                }
            }
            return replace;
        }

        private static SmtpClient GetSmtpClient()
        {
            // The parameterless SmtpClient picks up the application's configured mail defaults;
            // the web access mail settings override them only when non-empty or non-zero.
            SmtpClient client = new SmtpClient();
            MailSettings mailSettings = Configuration.GetConfiguration().MailSettings;
            if (!string.IsNullOrEmpty(mailSettings.Host))
            {
                client.Host = mailSettings.Host;
            }
            if (mailSettings.Port != 0)
            {
                client.Port = mailSettings.Port;
            }
            if (mailSettings.Timeout != 0)
            {
                client.Timeout = mailSettings.Timeout;
            }
            if (!string.IsNullOrEmpty(mailSettings.User))
            {
                // Explicit credentials are used only when a user name is configured; otherwise the
                // client keeps its default credential setting.
                client.UseDefaultCredentials = false;
                client.Credentials = new System.Net.NetworkCredential(mailSettings.User, mailSettings.Password);
            }
            return client;
        }

        /// <summary>
        /// Treats the value as flags and joins the matching display strings with commas. Example:
        /// IMAGE combined with EDOC gives the image text, a comma, then the electronic-document
        /// text.
        /// </summary>
        protected static string GetWarningTypeString(InvalidChecksumType typeVal)
        {
            List<string> strs = new List<string>();
            if ((typeVal & (InvalidChecksumType.IMAGE)) == InvalidChecksumType.IMAGE)
            {
                strs.Add(StringTable.GetString("INVALIDCHECKSUMTYPE_IMAGE_DISPLAY_STRING"));
            }
            if ((typeVal & InvalidChecksumType.EDOC) == InvalidChecksumType.EDOC)
            {
                strs.Add(StringTable.GetString("INVALIDCHECKSUMTYPE_EDOC_DISPLAY_STRING"));
            }
            if ((typeVal & InvalidChecksumType.ATTACHMENT) == InvalidChecksumType.ATTACHMENT)
            {
                strs.Add(StringTable.GetString("INVALIDCHECKSUMTYPE_ATTACHMENT_DISPLAY_STRING"));
            }
            return string.Join(",", strs.ToArray());
        }


        /// <summary>
        /// Returns false for an unknown token; otherwise sends the held message, clears the calling
        /// session's basket, removes the temp folder if files were staged, and returns true.
        /// </summary>
        public static bool SendDeferredEmail(int token, System.Web.SessionState.HttpSessionState session)
        {
            bool success = false;

            if (!m_pendingEmails.ContainsKey(token))
            {
                return success;
            }
            DeferredEmailMsg def = m_pendingEmails[token];
            // The entry is removed before sending, so a second call with the same token returns
            // false even if Send throws.
            m_pendingEmails.Remove(token);
            SmtpClient smtpClient = GetSmtpClient();
            smtpClient.Send(def.Message);
            GetManager(session).ClearAttachments();

            if (def.FilesToZipCount > 0)
            {
                try
                {
                    Directory.Delete(def.TempFolderPath, true);
                }
                catch (Exception)
                { }
            }
            success = true;
            return success;
        }

        /// <summary>
        /// Same lookup and cleanup as SendDeferredEmail but the message is never sent.
        /// </summary>
        public static bool DeleteDeferredEmail(int token, System.Web.SessionState.HttpSessionState session)
        {
            bool success = false;

            if (!m_pendingEmails.ContainsKey(token))
            {
                return success;
            }
            DeferredEmailMsg def = m_pendingEmails[token];
            m_pendingEmails.Remove(token);
            GetManager(session).ClearAttachments();

            if (def.FilesToZipCount > 0)
            {
                try
                {
                    Directory.Delete(def.TempFolderPath, true);
                }
                catch (Exception)
                { }
            }
            success = true;
            return success;
        }
        #endregion
        #region Properties

        public EmailAttachmentType AttachmentType
        {
            get { return m_attachmentType; }
            set { m_attachmentType = value; }
        }

        /// <summary>
        /// Read by both senders for image export in FILES mode and for zip encryption; empty
        /// disables both.
        /// </summary>
        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        public WA_Document_Format DocumentFormat
        {
            get { return m_documentFormat; }
            set { m_documentFormat = value; }
        }

        public string AuditReason
        {
            get { return m_auditReason; }
            set { m_auditReason = value; }
        }

        public string AuditComment
        {
            get { return m_auditComment; }
            set { m_auditComment = value; }
        }

        public string BasePath
        {
            get { return m_basePath; }
            set { m_basePath = value; }
        }

        public string Scheme
        {
            get { return m_scheme; }
            set { m_scheme = value; }
        }

        /// <summary>
        /// Parsed afresh by each sender; see the field for its expected shape.
        /// </summary>
        public string SerializedSelectedWatermarks
        {
            get { return m_serializedSelectedWatermarks; }
            set { m_serializedSelectedWatermarks = value; }
        }

        /// <summary>
        /// Appended as "&amp;profile=" to links only by GenerateMsgFile; SendEmail merely tolerates
        /// it when matching links.
        /// </summary>
        public string Profile
        {
            get { return m_profile; }
            set { m_profile = value; }
        }

        public string To
        {
            get { return m_to; }
            set { m_to = value; }
        }

        public string Subject
        {
            get { return m_subject; }
            set { m_subject = value; }
        }

        public string Message
        {
            get { return m_message; }
            set { m_message = value; }
        }
        #endregion

        #region Public API        

        /// <summary>
        /// Hands out the manager's own list, not a copy, so changes made through it change the
        /// basket.
        /// </summary>
        public ICollection<EmailAttachmentInfo> GetAttachments()
        {
            return _emailAttachments;
        }

        /// <summary>
        /// Clears the attachment list.
        /// </summary>
        public void Dispose()
        {
            // Empties only the list; the type, password and compose fields keep their values.
            _emailAttachments.Clear();
        }

        /// <summary>
        /// Adds the attachment, or replaces an equal one.
        /// </summary>
        /// <param name="eai">The attachment info.</param>
        /// <returns><c>true</c> if the attachment was added; <c>false</c> if it replaced an existing one.</returns>
        public bool AddAttachment(EmailAttachmentInfo eai)
        {
            // A null range is treated as empty before normalising.
            if (eai.pageRange == null)
            {
                eai.pageRange = string.Empty;
            }
            // Leading commas are trimmed and the range is rewritten in sorted form against
            // pageCount, then pagesSelected is recomputed from that stored form.
            PageRangeObject prObj = PageRangeHelper.GetSortedPageRange(eai.pageRange.TrimStart(",".ToCharArray()), eai.pageCount);
            eai.pageRange = prObj.PageRange;
            eai.pagesSelected = PageRangeHelper.GetTotalPages(eai.pageRange);
            int index;
            // An entry equal to an existing one replaces it in place, keeping its position, and
            // the method returns false; otherwise it is appended and true is returned.
            if ((index = _emailAttachments.FindIndex((other) => eai.Equals(other))) >= 0)
            {
                _emailAttachments[index] = eai;
                return false;
            } 
            _emailAttachments.Add(eai);
            return true;
        }

        /// <summary>
        /// Deletes the attachment.
        /// </summary>
        /// <param name="attachmentID">The attachment id.</param>
        /// <returns></returns>
        public bool DeleteAttachment(int attachmentID)
        {
            int before = _emailAttachments.Count;
            // Builds a new list without the matching IDs, removing every duplicate, and reports
            // true when at least one entry went away.
            _emailAttachments = _emailAttachments.Where(entry => !(entry.attachmentID == attachmentID)).ToList();
            return (_emailAttachments.Count != before);
        }

        /// <summary>
        /// Clears the attachments.
        /// </summary>
        public bool ClearAttachments()
        {
            // Besides emptying the list, restores AttachmentType to LINKS and clears Password;
            // recipients, subject, message, watermarks and audit fields are left as they are.
            _emailAttachments.Clear();
            m_attachmentType = EmailAttachmentType.LINKS;
            m_password = string.Empty;
            return true;
        }

        /// <summary>
        /// Replaces only imagePages of the first entry with that ID; pageRange and pagesSelected
        /// stay unchanged. Returns false when no entry has the ID.
        /// </summary>
        public bool ModifyRange(int attachmentID, int[] pageRange)
        {
            int index = _emailAttachments.FindIndex((other) => other.attachmentID == attachmentID);
            if (index >= 0)
            {
                _emailAttachments[index].imagePages = pageRange;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [some exceeded page limit].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [some exceeded page limit]; otherwise, <c>false</c>.
        /// </returns>
        public bool SomeExceededPageLimit()
        {
            // True as soon as one image attachment selects more pages than the configured export
            // page limit; electronic and text-only attachments never count.
            bool some = false;
            int pageLimit;
            foreach (EmailAttachmentInfo ea in _emailAttachments)
            {
                // The limit is read and parsed with int.Parse inside the loop, so an empty basket
                // never reads it and a non-numeric setting throws FormatException on the first
                // entry.
                pageLimit = int.Parse(Configuration.GetConfiguration().ExportSettings.PageLimit);
                if ((ea != null) && (ea.attachImage) && (ea.pagesSelected > pageLimit))
                {
                    some = true;
                    break;
                }
            }
            return some;
        }
        #endregion
    }
}
