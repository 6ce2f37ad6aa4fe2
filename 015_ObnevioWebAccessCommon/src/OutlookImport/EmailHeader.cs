/*
 * Parses one mail header, given as its raw source lines, into a name, a main value and parameter
 * name/value pairs, and keeps the source lines so the header can be written back unchanged. The
 * constructor parses at once, so every property is set when it returns. A static helper reads
 * header dates as UTC.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Web.Util;

namespace Obnevio.WebAccess.Common.OutlookImport
{
    class EmailHeader
    {
        public EmailHeader( IEnumerable<string> lines )
        {
            SourceLines.AddRange( lines );
            Parse();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( this.Name + ": " + this.ParsedValue + "; " );

            foreach( Pair<string, string> property in ParsedProperties )
            {
                sb.Append( property.First + ": " + property.Second + "; " );
            }

            return ( sb.ToString() );
        }

        private void Parse()
        {
            // Folded lines lose their leading whitespace and are joined with one space, so
            // "Subject: a" and "\tb" become "Subject: a b".
            string headerText = string.Join( " ", this.SourceLines.Select( s => s.TrimStart() ) );
            Match m = headerRe.Match( headerText );
            if( m.Success )
            {
                this.Name = m.Groups[1].Value;
                this.RawValue = headerText.Substring( this.Name.Length + 1 ).Trim();
                this.ParsedValue = m.Groups[2].Value;

                // Groups 3 and 4 capture once per parameter, so index i pairs them. For
                // "Content-Type: text/plain; charset=\"utf-8\"" the pair is charset and utf-8,
                // with the quotes removed.
                for( int i = 0; i < m.Groups[3].Captures.Count; i++ )
                {
                    string val = m.Groups[3].Captures[i].Value;
                    string name = m.Groups[4].Captures[i].Value;
                    if( name.Length > 2 && name[0] == '"' && name[name.Length - 1] == '"' )
                        name = name.Substring( 1, name.Length - 2 );

                    ParsedProperties.Add( new Pair<string, string>( val, name ) );
                }
            }
            else
            {
                // Text without a colon leaves every field empty rather than null.
                this.Name = "";
                this.ParsedValue = "";
                this.RawValue = "";
            }
        }

        /// <summary>
        /// The name runs to the first colon and the value to the first semicolon, followed by
        /// repeated "; name=value" parameters whose value may be quoted.
        /// </summary>
        private static Regex headerRe = new Regex( @"([^:]+):\s*([^;]*)(?:;\s*([^=]+)=?((?:""[^""]*"")|(?:[^;]*)))*" );

        public static bool TryParseDate( string strDate, out DateTime dateTime )
        {
            // Everything from the first parenthesis on is dropped, so a trailing comment such as
            // "(UTC)" does not make parsing fail.
            int iParenthesis = strDate.IndexOf( '(' );
            if( iParenthesis >= 0 )
                strDate = strDate.Substring( 0, iParenthesis );

            if( DateTime.TryParse( strDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime ) )
            {
                dateTime = dateTime.ToUniversalTime();
                return ( true );
            }

            return ( false );
        }

        public string Name { get; set; }
        public string RawValue { get; set; }
        public string ParsedValue { get; set; }
        public readonly List<string> SourceLines = new List<string>();
        public readonly List<Pair<string, string>> ParsedProperties = new List<Pair<string,string>>();
    }
}
