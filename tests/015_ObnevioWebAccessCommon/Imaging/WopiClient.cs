using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Obnevio.Tests.Support;

namespace Obnevio.Tests.Imaging
{
    /// <summary>
    /// The Office Online side of WOPI, for the tests: its discovery (Word views docx, with the
    /// client's proof key) served on 127.0.0.1, and the proof headers it signs its requests with.
    /// </summary>
    internal sealed class WopiClient : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly RSACryptoServiceProvider m_key = new RSACryptoServiceProvider(2048);

        public string BaseUrl { get; private set; }

        public WopiClient()
        {
            BaseUrl = "http://127.0.0.1:" + ServerProcess.FreePort();
            m_listener.Prefixes.Add(BaseUrl + "/");
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = m_listener.GetContext();
                    RSAParameters key = m_key.ExportParameters(false);
                    string xml = "<wopi-discovery><net-zone name=\"external-http\"><app name=\"Word\">" +
                        "<action name=\"view\" ext=\"docx\" urlsrc=\"" + BaseUrl + "/wv/wordviewerframe.aspx?\" /></app></net-zone>" +
                        "<proof-key value=\"\" modulus=\"" + Convert.ToBase64String(key.Modulus) + "\" exponent=\"" + Convert.ToBase64String(key.Exponent) +
                        "\" oldvalue=\"\" oldmodulus=\"\" oldexponent=\"\" /></wopi-discovery>";
                    byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/hosting/Discovery.ashx" ? xml : "");
                    context.Response.StatusCode = body.Length > 0 ? 200 : 404;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>The headers of a request to url with the access token, signed with the client's proof key (or another key).</summary>
        public Dictionary<string, string> ProofHeaders(string url, string accessToken, bool withOwnKey)
        {
            long timeStamp = DateTime.UtcNow.Ticks;
            var proof = new List<byte>();
            foreach (byte[] part in new[] { Encoding.UTF8.GetBytes(accessToken), Encoding.UTF8.GetBytes(url.ToUpperInvariant()), BitConverter.GetBytes(IPAddress.HostToNetworkOrder(timeStamp)) })
            {
                proof.AddRange(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(part.Length)));
                proof.AddRange(part);
            }
            using (RSACryptoServiceProvider other = new RSACryptoServiceProvider(2048))
            {
                byte[] signature = (withOwnKey ? m_key : other).SignData(proof.ToArray(), CryptoConfig.MapNameToOID("SHA256"));
                return new Dictionary<string, string>
                {
                    { "X-WOPI-TimeStamp", timeStamp.ToString() },
                    { "X-WOPI-Proof", Convert.ToBase64String(signature) },
                    { "X-WOPI-ProofOld", Convert.ToBase64String(signature) },
                };
            }
        }

        public void Dispose()
        {
            m_listener.Close();
            m_key.Dispose();
        }
    }
}
