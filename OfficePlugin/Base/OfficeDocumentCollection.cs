using System;
using System.Collections.Generic;

namespace Obnevio.OfficePlugin.Base
{
    /// <summary>
    /// The host's open documents an add-in keeps track of.
    /// </summary>
    public abstract class OfficeDocumentCollection : IDisposable
    {
        protected readonly object officeObjsLock = new object();

        /// <summary>
        /// The paths of the tracked documents.
        /// </summary>
        protected abstract IEnumerable<string> GetValidDocsPath();

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
