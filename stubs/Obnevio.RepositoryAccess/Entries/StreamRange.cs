// Stand-in for the repository client SDK: a byte range of stored content to read.
namespace Obnevio.RepositoryAccess
{
    public class StreamRange
    {
        /// <param name="length">The number of bytes, or -1 for the rest of the content.</param>
        public StreamRange(long start, long length)
        {
            Start = start;
            Length = length;
        }

        public long Start { get; private set; }
        public long Length { get; private set; }
    }
}
