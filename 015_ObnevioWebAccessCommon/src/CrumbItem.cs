using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One folder on the path from the repository root to a folder (Listings.GetBreadcrumb).
    /// </summary>
    [Serializable]
    public class CrumbItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
