using Obnevio.DocumentServices;
using Obnevio.I18n;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Security.Permissions;

namespace Obnevio.WebAccess.Common
{
    /// <summary>Metadata for use by repository classes.</summary>
    public class ImportProperties
    {
        /// <summary>Original filename.</summary>
        public String Name;

        /// <summary>Original file's type.</summary>
        public String Extension;

        /// <summary>Original file's last modified date.</summary>
        public DateTime LastModified;
    }

    // Kept only for legacy reasons. Used to be used for method parameters, but not anymore. 
    public class MetadataWrapperBase
    {
        protected WARepository _repo;
        protected string _handle;

        /// <summary>
        /// Can be applied across repository object types by construction with this MetadataWrapper
        /// to indicate a cancellation
        /// </summary>
        /// <returns></returns>
        protected bool IsCanceled()
        {
            // With no handle there is no task to look up, so the wrapper is never treated as
            // canceled.
            if (String.IsNullOrEmpty(_handle))
            {
                return false;
            }
            // The handle is parsed only when non-empty, so it must be a valid token string
            // whenever it is set.
            bool canceled = WATaskManager.IsTaskCanceled(_repo, Token.Parse(_handle));
            if (canceled)
            {
                // This is logged on every check that finds the task canceled, not just the first
                // one.
                Logger.LogMessage(Logger.LogLevel.Informational, "MetadataWrapper canceling handle {0}", _handle);
            }
            return canceled;
        }
    }
}
