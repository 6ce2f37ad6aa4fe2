using System;
using System.Runtime.Remoting.Messaging;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Keeps track of an operation ID in the logical call context for the current request
    /// </summary>
    public class WebRequestThreadContext : IDisposable
    {

        /// <summary>
        /// Key shared by the constructor, Dispose and GetCurrentOperationID, so all three must use
        /// this same slot name.
        /// </summary>
        private const string threadLocalObjectName = "RepositoryAccess.CurrentOperationID";

        /// <summary>
        /// Construct a new object that will keep track of the given operation ID for use in the call stack
        /// in the Repository Access API.  The logger uses this to track what log request belongs to what
        /// user request.
        /// </summary>
        /// <param name="operationID"></param>
        public WebRequestThreadContext(string operationID)
        {
            CallContext.LogicalSetData(threadLocalObjectName, operationID);
        }

        /// <summary>
        /// Clear the Operation ID from the call stack.  Naming chosen to fit the IDisposable pattern
        /// </summary>
        public void Dispose()
        {
            // Sets an empty string rather than removing the slot, which matches what
            // GetCurrentOperationID returns when nothing was set.
            CallContext.LogicalSetData(threadLocalObjectName, "");
        }


        /// <summary>
        /// Get the Operation ID for the current call stack if one exists. (Calls to Repository Access API methods check this
        /// value to support logging.)
        /// </summary>
        public static string GetCurrentOperationID()
        {
            // A missing slot or a non-string value yields null here and becomes an empty string,
            // so callers never get null.
            var id = CallContext.LogicalGetData(threadLocalObjectName) as string;
            return id ?? "";
        }
    }
}
