using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.FileShare;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public partial class ExportServiceManager
    {
        /// <summary>Shares the e-mail basket's documents of the repository by a secure share link (EmailBasketManager.Share).</summary>
        public Token StartDirectShare(string repository, DirectShareEmailParams shareParams)
        {
            return EmailBasketManager.Share(GetRepository(repository), shareParams);
        }

        /// <summary>Runs the message export job (the e-mail basket's message file) on a thread of its own; returns its token.</summary>
        internal Token StartMessageExport(ExportMsgEntry entry, ExportEntryArgs args, IEmailWriter writer, string scratchFolderPath)
        {
            entry.ExportType = args.ExportType;
            entry.Status.State = ExportState.NOT_STARTED;
            Save(entry);
            new ThreadPoolWrapper(unused => entry.StartExportFunc(args, writer, scratchFolderPath), entry.GetType().Name, entry.Token, args.WARepository.ASPSessionID).Start();
            return entry.Token;
        }
    }
}
