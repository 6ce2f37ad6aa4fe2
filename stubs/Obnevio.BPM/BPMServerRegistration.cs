// Stand-in for the BPM server client SDK: the address and account of a BPM server.
using System;
using System.Threading.Tasks;

namespace Obnevio.BPM
{
    public class BPMServerRegistration
    {
        private readonly string m_serverUri;

        public BPMServerRegistration(string serverUri, string accountId, string userName, string password, bool isSecure)
        {
            m_serverUri = serverUri;
        }

        /// <summary>No BPM server is here: every request fails with this error.</summary>
        internal Task<T> Unavailable<T>()
        {
            var result = new TaskCompletionSource<T>();
            result.SetException(new InvalidOperationException("No BPM server is available at " + m_serverUri + "."));
            return result.Task;
        }
    }
}
