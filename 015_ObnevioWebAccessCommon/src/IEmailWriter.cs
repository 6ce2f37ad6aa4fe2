/*
 * Declares a disposable writer that creates a message file, sets its contents from stored content,
 * and adds attachments. It reports its extension, its MIME type and whether the file was created.
 */
using System;

namespace Obnevio.WebAccess.Common
{
    public interface IEmailWriter : IDisposable
    {
        string Extension { get; }
        string MimeType { get; }

        void CreateMsgFile();
        void SetContents(IStoredContent content, WADataStore dataStore);
        void AddAttachment(string tempFilePath, string name, string extension, string mimeType, bool delete_);

        string Subject { get; set; }
        string Body { get; set; }

        bool Created { get; }
    }
}
