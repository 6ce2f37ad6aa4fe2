/*
 * Reads a message's header block from a LineReader and yields one EmailHeader per header, each
 * built from its first line and its folded continuation lines. Work is lazy: lines are taken from
 * the reader only as the result is enumerated.
 */
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.OutlookImport
{
    static class EmlHeaderParser
    {
        public static IEnumerable<EmailHeader> ParseHeaders( LineReader lines )
        {
            IEnumerable<List<string>> headers = UnfoldHeaders( ExtractHeaderLines( lines ) );
            foreach( List<string> header in headers )
            {
                yield return ( new EmailHeader( header ) );
            }
        }

        private static IEnumerable<string> ExtractHeaderLines( LineReader lines )
        {
            string line;
            while( true )
            {
                line = lines.Peek();
                // The loop ends at an empty line, which ends the headers, or at null, and it does
                // so before Pop, so the reader stays on the separator.
                if( string.IsNullOrEmpty( line ) )
                    break;

                lines.Pop();

                yield return ( line );
            }
        }

        private static IEnumerable<List<string>> UnfoldHeaders( IEnumerable<string> headers )
        {
            List<string> headerLines = new List<string>();
            foreach( string line in headers )
            {
                // A line that starts with whitespace continues the previous header.
                if( line.Length > 0 && char.IsWhiteSpace( line[0] ) )
                {
                    headerLines.Add( line );
                }
                else
                {
                    if( headerLines.Count > 0 )
                        yield return headerLines;

                    // A new list is made per header, since the yielded one has already been handed
                    // out.
                    headerLines = new List<string> { line };
                }
            }

            if( headerLines.Count > 0 )
                yield return ( headerLines );
        }
    }
}
