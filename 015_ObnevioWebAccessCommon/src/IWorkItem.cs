using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Represents an IWorkItem object.
    /// </summary>
    internal interface IWorkItem
    {
        /// <summary>
        /// Validation progress for this work item, which Start and Cancel drive.
        /// </summary>
        DigSigValidationProgress Progress { get;}
        int ID { get;}
        bool Finished { get;}
        void Start();
        void Cancel();
    }
}
