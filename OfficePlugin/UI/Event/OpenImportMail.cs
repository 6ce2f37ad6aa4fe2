using System;

namespace Obnevio.OfficePlugin.UI.Event
{
    public class OpenImportDocumentEventArgs : EventArgs
    {
        /// <summary>The id the imported item is known by during the import.</summary>
        public Guid ItemId { get; set; }
    }

    public delegate void OpenImportMailHandler(OpenImportDocumentEventArgs args);
}
