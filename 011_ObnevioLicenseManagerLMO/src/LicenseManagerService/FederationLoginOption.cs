using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class FederationLoginOption
    {
    }
}
