/*
 * Internal data source of known length that can be opened or read over a byte range.
 */
using System.IO;

namespace Obnevio.WebAccess.Common.Streaming;

internal interface IStream
{
    long DataLength { get; }

    Stream Open(long start, long end);

    byte[] ReadAll(long start, long end);
}
