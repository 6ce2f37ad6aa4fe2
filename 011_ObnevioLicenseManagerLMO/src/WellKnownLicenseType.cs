/*
 * Named license-type GUID constants. As static readonly fields, each is parsed once, when the
 * class is first used, and cannot be reassigned.
 */
using System;

namespace Obnevio.LicenseManager.LMO
{
    public class WellKnownLicenseType
    {
        public static readonly Guid AuthenticatedSubmitter = new Guid("{DDE75261-70E3-49F5-84BC-D8EF36F1AA56}");
        public static readonly Guid Full = new Guid("{9BBA0D89-9A13-455F-ADA9-83CF071D46B9}");
        public static readonly Guid Retrieval = new Guid("{6E858768-CD5C-4E50-8FBE-ACED7F67E25F}");
        public static readonly Guid Restricted = new Guid("{2B6C61F1-2D42-4FD5-BF7E-06453895092F}");
        public static readonly Guid None = new Guid("{00000000-0000-0000-0000-000000000000}");
    }
}
