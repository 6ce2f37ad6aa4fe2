using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Limits of the page image cache on disk: how long an image is kept (minutes), the most
    /// space all cached images may take (megabytes), and how many images one user may cache.
    /// </summary>
    public class ImageCacheSettings : ConfigNode, IImageCacheSettings
    {
        public const int DEFAULT_EXPIRATION_MINUTES = 60;
        public const long DEFAULT_MAX_CACHE_SIZE_MB = 1024;
        public const int DEFAULT_USER_CACHE_LIMIT = 500;

        public ImageCacheSettings(XPathNavigator node)
            : base(node)
        {
        }

        public TimeSpan ImageExpiration
        {
            get
            {
                int minutes;
                if (!int.TryParse(GetAttribute("ImageExpiration"), out minutes) || minutes <= 0)
                {
                    minutes = DEFAULT_EXPIRATION_MINUTES;
                }
                return TimeSpan.FromMinutes(minutes);
            }
        }

        public long MaxCacheSize
        {
            get
            {
                long megabytes;
                if (!long.TryParse(GetAttribute("MaxCacheSize"), out megabytes) || megabytes < 0)
                {
                    megabytes = DEFAULT_MAX_CACHE_SIZE_MB;
                }
                return megabytes * 1024 * 1024;
            }
        }

        public int UserCacheLimit
        {
            get
            {
                int limit;
                if (!int.TryParse(GetAttribute("UserCacheLimit"), out limit) || limit <= 0)
                {
                    limit = DEFAULT_USER_CACHE_LIMIT;
                }
                return limit;
            }
        }
    }
}
