/*
 * Holds a fixed minimum version, 11.0, as one shared read-only value.
 */
using System;

namespace Obnevio.WebAccess.Common.Util
{
    public static class LicenseRequirements
    {
        public static readonly System.Version MinimumVersion = new System.Version(11, 0);
    }
}
