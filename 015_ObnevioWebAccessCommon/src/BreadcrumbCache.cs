/*
 * Keeps a timed cache of breadcrumb maps, each mapping a string to an array of string-to-object
 * dictionaries, next to a reader-writer lock. The class only builds and exposes the two, so any
 * locking around reads and refreshes is left to callers through CrumbCacheLock.
 */
namespace Obnevio.WebAccess.Common
{
  using System.Threading;
  using Obnevio.RepositoryAccess;
  using Obnevio.WebAccess;
  using Web.Util.Cache;

 
  /// <summary>
  /// Caches breadcrumb maps for search item selections.
  /// </summary>
  public class BreadcrumbCache
  {
    /// <summary>
    /// 90 * 1000 ms is 90 seconds, which the constructor hands to CachedValue as its timeout.
    /// </summary>
    private static int BREADCRUMB_MAP_TIMEOUT = 90 * 1000; // this value is in milliseconds

    protected readonly CachedValue<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>[]>> m_CrumbCache;
    protected readonly ReaderWriterLockSlim m_CrumbCacheLock;
  

    public BreadcrumbCache()
    {
      m_CrumbCache = new CachedValue<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>[]>>(BREADCRUMB_MAP_TIMEOUT);
      m_CrumbCacheLock = new ReaderWriterLockSlim();
    }

    public CachedValue<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>[]>> CrumbCache
    {
      get { return m_CrumbCache; }
    }

    public ReaderWriterLockSlim CrumbCacheLock
    {
      get { return m_CrumbCacheLock; }
    }
  }
}
