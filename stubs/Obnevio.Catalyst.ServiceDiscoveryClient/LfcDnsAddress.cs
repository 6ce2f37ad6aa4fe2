// Stand-in for the cloud service discovery client: the addresses of the cloud services; no service discovery is here, so asking for one fails.
using System;

namespace Obnevio.Catalyst.ServiceDiscoveryClient.LfcDns
{
    public class LfcDnsAddress
    {
        public string Acs()
        {
            throw new InvalidOperationException("No cloud service discovery is available to find the access control service.");
        }
    }
}
