using LFSO91Lib;
using Obnevio.WebAccess.Common.UserSettings;
using DpsUtil = Obnevio.DistributedProcessing.Common;

namespace Obnevio.WebAccess.Common.DccIntegration
{
    /// <summary>
    /// OCR jobs started for a repository connection as the text extraction service asks: the job
    /// goes on the connection's older API database with the user's OCR settings.
    /// </summary>
    public partial class OcrManager
    {
        public DpsUtil.JobId OcrAllPages(WARepository repo, WAUserSettings settings, string entryIds)
        {
            UseConnection(repo);
            return OcrAllPages(entryIds);
        }

        public DpsUtil.JobId OcrPagesWithoutIndexedText(WARepository repo, WAUserSettings settings, string entryIds)
        {
            UseConnection(repo);
            return OcrPagesWithoutIndexedText(entryIds);
        }

        public DpsUtil.JobId OcrPagesWithSpecifiedRange(WARepository repo, WAUserSettings settings, string entryIds, string pageRange)
        {
            UseConnection(repo);
            return OcrPagesWithSpecifiedRange(entryIds, pageRange);
        }

        private void UseConnection(WARepository repo)
        {
            LFDatabase database = repo.Database;
            lfConnection = database.CurrentConnection;
            UserSettings.UserSettings userSettings = UserSettings.UserSettings.GetUserSettings(database);
            if (ocrJobArgsFactory == null)
            {
                ocrJobArgsFactory = new OcrJobArgsFactory(userSettings);
            }
            else
            {
                ocrJobArgsFactory.UpdateOcrEngineOptions(userSettings);
            }
        }
    }
}
