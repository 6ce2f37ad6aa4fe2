using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// License usage counts shown with session management.
    /// </summary>
    [Serializable()]
    public class SessionCounts
    {
        // Can client configure sesion related options
        public bool HasManageSessionPrivilege;

        // Current number of full featured fixed/concurrent user licenses in use (not idle out)
        public int FullFeatured;
        
        // Current number of retrieval only fixed/concurrent user licenses in use (not idle out)
        public int Retrieval;
    }
}
