using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The folders from the repository root down to a folder (Listings.GetBreadcrumb); Complete is
    /// false when the path stops below the root at a folder the user may not see.
    /// </summary>
    [Serializable]
    public class BreadCrumb
    {
        public CrumbItem[] Crumbs { get; set; }
        public bool Complete { get; set; }
    }
}
