/*
 * Lists and counts long operations, and cancels several of them by string id.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface ILongOperation
    {
        WebLongOperation[] GetLongOperations();

        Int32 GetLongOperationCount();

        void Cancel(String[] ids);
    }
}
