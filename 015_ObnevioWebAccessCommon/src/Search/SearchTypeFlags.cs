using System;

namespace Obnevio.WebAccess.Common.Searches
{
    /// <summary>
    /// The flags for what we want to search on
    /// </summary>
    [Flags]
    public enum SearchTypeFlags
    {
        /// <summary>
        /// Include just name in the search.
        /// </summary>
        None                = 0x00,
        
        /// <summary>
        /// Include text in the search.
        /// </summary>
        SearchTypeText          = 0x01,
        
        /// <summary>
        /// Inclue fields in the search.
        /// </summary>
        SearchTypeFields        = 0x02,
        
        /// <summary>
        /// Include entry name in the search.
        /// </summary>
        SearchTypeEntryName     = 0x04,
        
        /// <summary>
        /// Inlcude annotations in the search.
        /// </summary>
        SearchTypeAnnotations   = 0x08
    }
}
