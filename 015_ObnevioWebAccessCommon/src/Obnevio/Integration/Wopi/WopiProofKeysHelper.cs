using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Obnevio.Integration.Wopi
{
    /// <summary>
    /// Checks that a WOPI request comes from the WOPI client named in the discovery: its proof
    /// headers are signatures (RSA, SHA-256) of the access token, the request URL and the time
    /// stamp, by the client's current or previous proof key.
    /// </summary>
    internal static class WopiProofKeysHelper
    {
        private static readonly TimeSpan s_maxAge = TimeSpan.FromMinutes(20);

        public static bool Validate(HttpContext context, WopiLogger logger, string accessToken, long timeStamp, string url, string proof, string proofOld)
        {
            KeyInfo current = WopiDiscovery.CurrentKey;
            if (current == null || string.IsNullOrEmpty(current.Modulus))
            {
                logger.LogMessage(context.Request, "WopiHandler: no proof key discovered");
                return false;
            }
            if (DateTime.UtcNow - new DateTime(timeStamp, DateTimeKind.Utc) > s_maxAge)
            {
                logger.LogMessage(context.Request, "WopiHandler: proof time stamp too old");
                return false;
            }
            byte[] expected = ExpectedProof(accessToken ?? "", url, timeStamp);
            KeyInfo old = WopiDiscovery.OldKey;
            return Verify(expected, proof, current) || Verify(expected, proofOld, current) || Verify(expected, proof, old);
        }

        /// <summary>Length-prefixed (big-endian) access token, upper-case URL and time stamp.</summary>
        private static byte[] ExpectedProof(string accessToken, string url, long timeStamp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                WriteBlock(ms, Encoding.UTF8.GetBytes(accessToken));
                WriteBlock(ms, Encoding.UTF8.GetBytes(url.ToUpperInvariant()));
                WriteBlock(ms, BitConverter.GetBytes(IPAddress.HostToNetworkOrder(timeStamp)));
                return ms.ToArray();
            }
        }

        private static void WriteBlock(Stream stream, byte[] data)
        {
            byte[] length = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(data.Length));
            stream.Write(length, 0, length.Length);
            stream.Write(data, 0, data.Length);
        }

        private static bool Verify(byte[] expected, string signature, KeyInfo key)
        {
            if (string.IsNullOrEmpty(signature) || key == null || string.IsNullOrEmpty(key.Modulus) || string.IsNullOrEmpty(key.Exponent))
                return false;
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.ImportParameters(new RSAParameters { Modulus = Convert.FromBase64String(key.Modulus), Exponent = Convert.FromBase64String(key.Exponent) });
                    return rsa.VerifyData(expected, CryptoConfig.MapNameToOID("SHA256"), Convert.FromBase64String(signature));
                }
            }
            catch (FormatException)
            {
                return false;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }
    }
}
