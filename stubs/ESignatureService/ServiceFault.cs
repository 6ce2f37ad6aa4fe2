// Stand-in for the e-signature SOAP service: an error answered to the caller as a SOAP fault.
using System;

namespace ESignatureService
{
    public class ServiceFault : Exception
    {
        public ServiceFault(string message) : base(message) { }
    }
}
