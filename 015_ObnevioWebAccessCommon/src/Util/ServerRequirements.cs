/*
 * Holds a fixed minimum server version, 11.0.0, as one shared value.
 */
using System;

namespace Obnevio.WebAccess.Common.Util
{
    public static class ServerRequirements
    {
        public static readonly Version MinimumVersion = new Version(11, 0, 0);
    }
}
