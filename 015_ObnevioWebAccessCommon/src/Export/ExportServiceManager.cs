using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Starts the export jobs of the web app: each job is an ExportEntry run on a worker thread
    /// under a new token; its state lives in the session's web storage under that token, and the
    /// file it makes in DataStore, where the download pages find both.
    /// </summary>
    public partial class ExportServiceManager
    {
        private static readonly ExportServiceManager s_instance = new ExportServiceManager();

        private readonly WADataStore m_dataStore = WADataStore.GetDataStore("Exports", "Exports");

        [NonSerialized]
        private ExportGarbageCollector m_garbage;

        public static ExportServiceManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>Called when the web app starts: makes the folder the exports are written to.</summary>
        public static void Initialize()
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Exports"));
        }

        /// <summary>Where the files of all export jobs are kept, each under its job's token.</summary>
        public WADataStore DataStore
        {
            get { return m_dataStore; }
        }

        private ExportGarbageCollector Garbage
        {
            get
            {
                if (m_garbage == null)
                {
                    m_garbage = new ExportGarbageCollector();
                }
                return m_garbage;
            }
        }

        #region Starting jobs

        public Token StartExport(string repository, ExportType exportType, string[] ids, List<int>[] pages, Search search, string watermark, string format, int rmTransIdx, bool newthread)
        {
            return StartExport(repository, exportType, ids, pages, search, watermark, null, format, rmTransIdx, newthread);
        }

        /// <summary>
        /// Starts the export of the entries as the type asks; with newthread false the job runs
        /// before this returns.
        /// </summary>
        public Token StartExport(string repository, ExportType exportType, string[] ids, List<int>[] pages, Search search, string watermark, List<int> tagWatermarks,
            string format, int rmTransIdx, bool newthread, int[] versionNumbers = null, bool printing = false,
            Listings.RecordsSubview subview = Listings.RecordsSubview.None, Token briefcaseExportOptToken = null)
        {
            WARepository repo = GetRepository(repository);
            Token token = Token.NewToken();
            ExportEntry entry = CreateEntry(repo, token, exportType, rmTransIdx, briefcaseExportOptToken);
            SingleExportEntryArgs args = new SingleExportEntryArgs
            {
                ExportType = exportType,
                Ids = ids,
                WARepository = repo,
                Pages = pages,
                Watermark = watermark,
                TagWatermarks = tagWatermarks,
                SearchObj = search,
                Format = format,
                Subview = subview,
            };
            return Start(entry, args, versionNumbers, printing, newthread);
        }

        /// <summary>
        /// One export per document, each with its own watermark, tag watermarks, format and
        /// options: the entries of a zip export.
        /// </summary>
        public Token StartExportEx(string repository, ExportType exportType, string[] ids, List<int>[] pages, Search search, string[] watermarks, List<int>[] tagWatermarks,
            string[] formats, int rmTransIdx, List<Dictionary<string, object>> optionsList, bool newthread, int[] versionNumbers = null)
        {
            WARepository repo = GetRepository(repository);
            Token token = Token.NewToken();
            ExportEntry entry = CreateEntry(repo, token, exportType, rmTransIdx, null);
            SingleExportEntryArgs args = new SingleExportEntryArgs
            {
                ExportType = exportType,
                Ids = ids,
                WARepository = repo,
                Pages = pages,
                Watermark = watermarks != null && watermarks.Length > 0 ? watermarks[0] : null,
                TagWatermarks = tagWatermarks != null && tagWatermarks.Length > 0 ? tagWatermarks[0] : null,
                SearchObj = search,
                Format = formats != null && formats.Length > 0 ? formats[0] : null,
                Options = optionsList != null && optionsList.Count > 0 ? optionsList[0] : null,
            };
            return Start(entry, args, versionNumbers, false, newthread);
        }

        public Token StartExportWithOptions(string repository, ExportType exportType, string[] ids, Dictionary<string, object> options, bool newthread,
            int[] versionNumbers = null, bool printing = false)
        {
            WARepository repo = GetRepository(repository);
            Token token = Token.NewToken();
            ExportEntry entry = CreateEntry(repo, token, exportType, -1, null);
            SingleExportEntryArgs args = new SingleExportEntryArgs
            {
                ExportType = exportType,
                Ids = ids,
                WARepository = repo,
                Options = options,
            };
            return Start(entry, args, versionNumbers, printing, newthread);
        }

        /// <summary>Prints (or exports) several documents as one PDF made by the helper process.</summary>
        public Token StartExportBatchPdf(string repository, string[] ids, Dictionary<string, object> options, bool printing)
        {
            WARepository repo = GetRepository(repository);
            Token token = Token.NewToken();
            MultiExportEntryArgs args = new MultiExportEntryArgs
            {
                ExportType = ExportType.Pdf,
                Ids = ids,
                WARepository = repo,
                Options = options,
            };
            return Start(new ExportBatchPdfEntry(repo, token), args, null, printing, true);
        }

        /// <summary>
        /// The job class of each export type. Types without a job in this version are refused.
        /// </summary>
        private ExportEntry CreateEntry(WARepository repo, Token token, ExportType exportType, int rmTransIdx, Token briefcaseExportOptToken)
        {
            switch (exportType)
            {
                case ExportType.Download:
                case ExportType.VersionExport:
                    return new ExportElectronicFileEntry(repo, token);
                case ExportType.ElectronicZip:
                    return new ExportElectronicFileZipEntry(repo, token);
                case ExportType.Pdf:
                case ExportType.PdfData:
                case ExportType.WordData:
                    return new ExportPdfEntry(repo, token);
                case ExportType.Briefcase:
                    return new ExportBriefcaseEntry(repo, token, Garbage, briefcaseExportOptToken) { RmLocTransIdx = rmTransIdx };
                default:
                    throw new NotSupportedException(string.Format("Export type {0} is not supported", exportType));
            }
        }

        private Token Start(ExportEntry entry, ExportEntryArgs args, int[] versionNumbers, bool printing, bool newthread)
        {
            entry.ExportType = args.ExportType;
            entry.VersionNumbers = versionNumbers;
            entry.Printing = printing;
            entry.Status.State = ExportState.NOT_STARTED;
            Save(entry);
            if (newthread)
            {
                new ThreadPoolWrapper(unused => entry.StartExportFunc(args), entry.GetType().Name, entry.Token, args.WARepository.ASPSessionID).Start();
            }
            else
            {
                entry.StartExportFunc(args);
            }
            return entry.Token;
        }

        private static WARepository GetRepository(string repository)
        {
            return ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repository);
        }

        private static void Save(ExportEntry entry)
        {
            entry.Save();
        }

        #endregion

        #region Jobs by token

        /// <summary>
        /// The job of this token started in the repository's session, or null. With pingData the
        /// job's file is marked as in use, so it is not cleaned up during a download.
        /// </summary>
        public ExportEntry GetExportEntry(Token token, WARepository repo, bool pingData = false)
        {
            if (token == null || repo == null)
            {
                return null;
            }
            ExportEntry entry = repo.WebStorage.GetStorage<ExportEntry>(ExportEntry.StorageKey(token)).Read();
            if (entry != null && pingData)
            {
                DataStore.PingLocalPath(token);
            }
            return entry;
        }

        public bool MarkDownloadStart(Token token, WARepository repo)
        {
            ExportEntry entry = GetExportEntry(token, repo);
            if (entry == null)
            {
                return false;
            }
            entry.Downloading = true;
            entry.Status.State = ExportState.DOWNLOADING;
            Save(entry);
            return true;
        }

        /// <summary>
        /// Marks the download finished; the file is kept a while for another download, then
        /// removed.
        /// </summary>
        public bool MarkDownloadEnd(Token token, WARepository repo)
        {
            ExportEntry entry = GetExportEntry(token, repo);
            if (entry == null)
            {
                return false;
            }
            entry.Downloading = false;
            entry.Status.State = ExportState.FINISHED;
            Save(entry);
            WADataStore store = DataStore;
            Garbage.RegisterResource("downloaded file: " + token, DateTime.Now.AddMinutes(10), unused =>
            {
                store.AbandonData(token);
                return true;
            });
            return true;
        }

        #endregion
    }
}
