/*
 * Contract for a PDF import job that is started and cancelled, polled for progress and completion,
 * given a write-only password, and raises alerts.
 */
using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Represents a pdf import operation.
    /// </summary>
    internal interface IPdfImport
    {
        PdfImportProgress Progress { get;}
        Util.Token ID { get; }
        string Password { set;}
        bool Finished { get;}
        void Start();
        void Cancel();
        event PdfImport_AlertMessageHandler Alert;
    }
}
