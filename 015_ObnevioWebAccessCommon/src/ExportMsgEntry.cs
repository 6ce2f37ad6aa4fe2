/*
 * Completes an Outlook .msg export: after the export-rights check it has the OutlookWriter passed
 * in at index 2 create its file if it has not yet. It then points the entry's path, name,
 * extension and MIME type at that file. Failures set FAILED with a standardized message instead of
 * throwing.
 */
using System;
using System.Collections;

using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Security;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public class ExportMsgEntry : ExportEntry
    {
        public override void StartExportFunc(object data)
        {
            try
            {
                // EXPORTING is set before the rights check, so a missing right moves the status
                // from EXPORTING to FAILED.
                Status.State = ExportState.EXPORTING;

                ArrayList info = (ArrayList)data;

                LFSO91Lib.LFDatabase db = (LFSO91Lib.LFDatabase)info[0];
                string[] EntryIDArray = (string[])info[1];
                OutlookWriter msgFile = (OutlookWriter)info[2];

                if (!SecurityUtil.CalculateAllowExport(db, EntryIDArray))
                {
                    throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                }

                if (!msgFile.Created)
                {
                    msgFile.CreateMsgFile();
                }

                this.m_filePath = msgFile.FilePath;
                m_name = StringTable.GetString("MSG_FILENAME");
                m_extension = ".msg";
                m_mimeType = "application/vnd.ms-outlook";
                this.m_status.State = ExportState.EXPORTED;
            }
            catch (Exception ex)
            {
                m_status.State = ExportState.FAILED;
                m_status.FailMsg = ErrorHandler.Standardize(ex).Message;
            }
        }
    }
}
