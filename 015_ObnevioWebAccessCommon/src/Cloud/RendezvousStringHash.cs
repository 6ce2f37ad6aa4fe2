using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Obnevio.WebAccess.Common.Cloud
{
    /// <summary>
    /// Rendezvous (highest random weight) hashing: picks the host whose hash with the key is the
    /// highest, so each key keeps its host while the host list changes little.
    /// </summary>
    internal class RendezvousStringHash
    {
        public string Select(IList<string> hosts, string key)
        {
            string best = null;
            ulong bestWeight = 0;
            if (hosts == null)
            {
                return null;
            }
            foreach (string host in hosts)
            {
                ulong weight = Weight(host, key);
                if (best == null || weight > bestWeight)
                {
                    best = host;
                    bestWeight = weight;
                }
            }
            return best;
        }

        private static ulong Weight(string host, string key)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(host + "\n" + key));
                return BitConverter.ToUInt64(hash, 0);
            }
        }
    }
}
