/*
 * Reports session counts and current connections, and ends connections by integer id.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface ISession
    {
        SessionCounts GetSessionCounts();

        WebConnection[] GetCurrentConnections();

        void TerminateConnection(Int32[] ids);
    }
}
