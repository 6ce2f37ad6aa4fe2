using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Limits for the image cache; all of them are read-only here.
    /// </summary>
    public interface IImageCacheSettings
    {
        /// <summary>
        /// Indicates how long images persit in the cache when there is no access.
        /// </summary>
        TimeSpan ImageExpiration { get; }

        /// <summary>
        /// Indicates the ceiling on the size of data that can be cached for images. 
        /// </summary>
        long MaxCacheSize { get; }

        /// <summary>
        /// The maximum number of unique users that can have data with the cache.
        /// </summary>
        int UserCacheLimit { get; }
    }
}
