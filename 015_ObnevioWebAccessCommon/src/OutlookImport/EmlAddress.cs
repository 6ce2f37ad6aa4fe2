using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Obnevio.WebAccess.Common.OutlookImport
{
    sealed class EmlAddress : IRecipient
    {
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public RecipientType Type { get; set; }

        static string CleanupAddress( string address )
        {
            if( string.IsNullOrEmpty( address ) )
                return( "" );

            address = address.Trim();
            if( false == string.IsNullOrEmpty( address ) && '"' == address[0] && '"' == address[address.Length - 1] )
                address = address.Substring( 1, address.Length - 2 );
            address = address.Trim();
            return ( address );
        }

        static string CleanupName( string name )
        {
            if( string.IsNullOrEmpty( name ) )
                return ( "" );

            name = name.Trim();
            if( false == string.IsNullOrEmpty( name ) && '"' == name[0] && '"' == name[name.Length - 1] )
                name = name.Substring( 1, name.Length - 2 );
            name = name.Trim();
            return ( name );
        }

        /// <summary>
        /// Group 1 takes text before any angle bracket; group 2 takes the bracketed address, which
        /// may be absent.
        /// </summary>
        static Regex singleEmailRegex = new Regex( @"\s*([^<>]+)\s*<?([^<>]*)>?",
                RegexOptions.Compiled );

        public static EmlAddress ParseAddress( string addressString )
        {
            Match match = singleEmailRegex.Match( addressString );
            if( match.Success )
            {
                string displayName = CleanupName( match.Groups[1].Value );
                string emailAddress = CleanupAddress( match.Groups[2].Value );

                // When only one of name and address is present, each falls back to the other, so
                // neither comes back empty after a match.
                if( string.IsNullOrEmpty( displayName ) )
                    displayName = emailAddress;

                if( string.IsNullOrEmpty( emailAddress ) )
                    emailAddress = displayName;

                return ( new EmlAddress { DisplayName = displayName, Email = emailAddress } );
            }
            else
            {
                // Without a match, the raw string is used as the address and DisplayName stays
                // null.
                return ( new EmlAddress { Email = addressString } );
            }
        }

        /// <summary>
        /// Each repetition captures one name and address pair; a comma outside quotes ends an
        /// entry, so bare addresses in a comma list are captured separately.
        /// </summary>
        static Regex emailListRegex = new Regex( @"(?:\s*((?:""[^""]*""|[^<>,""])+)\s*<?([^<>,]*)>?,?)+",
                RegexOptions.Compiled );

        /// <summary>
        /// Attempts to parse a string into a list of Names and Email addresses
        /// </summary>
        /// <param name="list">The string to parse</param>
        /// <returns>A list of EmlAddress containing the parsed contents of the string, or an empty list if the string is in an unknown format</returns>
        public static List<EmlAddress> ParseList( string list )
        {
            Match match = emailListRegex.Match( list );
            if( match.Success )
            {
                List<EmlAddress> emails = new List<EmlAddress>();
                GroupCollection groups = match.Groups;
                // Captures of groups 1 and 2 are paired by index, one per list entry.
                for( int i = 0; i < groups[1].Captures.Count; i++ )
                {
                    string displayName = CleanupName( groups[1].Captures[i].Value );
                    string emailAddress = CleanupAddress( groups[2].Captures[i].Value );

                    // With no angle-bracket address, the text is taken as the address and the
                    // display name is left empty.
                    if( string.IsNullOrEmpty( emailAddress ) )
                    {
                        emails.Add( new EmlAddress { DisplayName = "", Email = displayName } ); //sometimes displayName is actually the Description, so have to keep it first
                    }
                    else
                    {
                        emails.Add( new EmlAddress { DisplayName = displayName, Email = emailAddress } );
                    }
                }
                return emails;
            }
            else
            {
                return new List<EmlAddress>();
            }
        }
    }
}
