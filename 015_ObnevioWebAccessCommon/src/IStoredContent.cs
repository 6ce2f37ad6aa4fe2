/*
 * Describes stored content by its token, its MIME type and a session id.
 */
using System;

namespace Obnevio.WebAccess.Common
{
    public interface IStoredContent
    {
        Util.Token Token { get; }
        String MimeType { get; }
        String SessionId { get; }
    }
}
