// Stand-in for the BPM server client SDK: the address and account of a BPM server.
using System;
using System.Threading.Tasks;

namespace Obnevio.BPM
{
    public class BPMServerRegistration
    {
        public BPMServerRegistration(string serverUri, string accountId, string userName, string password, bool isSecure)
        {
            ServerUri = serverUri;
            AccountId = accountId;
            UserName = userName;
            IsSecure = isSecure;
        }

        public string ServerUri { get; private set; }
        public string AccountId { get; private set; }
        public string UserName { get; private set; }
        public bool IsSecure { get; private set; }

        /// <summary>No BPM server is here: every request fails with this error.</summary>
        internal Task<T> Unavailable<T>()
        {
            var result = new TaskCompletionSource<T>();
            result.SetException(new InvalidOperationException("No BPM server is available at " + ServerUri + "."));
            return result.Task;
        }
    }
}
