using System;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// A federated sign-in's security token as the global web storage keeps it ("FederatedAuthGlobal"),
    /// with the time it expires (UTC).
    /// </summary>
    [Serializable]
    public class SessionToken
    {
        public string Token { get; set; }
        public DateTime ExpiryTime { get; set; }
    }
}
