using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Obnevio.OfficePlugin.Base.Utility;

namespace Obnevio.OfficePlugin.Connector
{
    /// <summary>
    /// SOAP 1.1 calls (document/literal) to the web app's Office add-in service. The service keeps
    /// the sign-in in its session, so the session cookie is kept between calls.
    /// </summary>
    internal sealed class SoapClient
    {
        /// <summary>The service declares no namespace of its own, so it has the default one.</summary>
        internal static readonly XNamespace Ns = "http://tempuri.org/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly Uri url;
        private readonly CookieContainer cookies = new CookieContainer();

        internal SoapClient(string url)
        {
            this.url = new Uri(url);
        }

        /// <summary>
        /// A parameter or field element in the service's namespace; null values are left out.
        /// </summary>
        internal static XElement E(string name, object value)
        {
            if (value == null)
                return null;
            if (value is XElement[])
                return new XElement(Ns + name, (XElement[])value);
            if (value is bool)
                return new XElement(Ns + name, (bool)value ? "true" : "false");
            if (value is byte[])
                return new XElement(Ns + name, Convert.ToBase64String((byte[])value));
            return new XElement(Ns + name, value);
        }

        /// <summary>
        /// Calls the operation and returns its "{operation}Result" element. A result whose Success
        /// is false is thrown as an exception carrying the service's message and code.
        /// </summary>
        internal XElement Invoke(string operation, params XElement[] parameters)
        {
            var envelope = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body", new XElement(Ns + operation, parameters.Where(p => p != null)))));
            var body = Encoding.UTF8.GetBytes(envelope.Declaration + envelope.ToString(SaveOptions.DisableFormatting));

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers["SOAPAction"] = "\"" + Ns + operation + "\"";
            request.CookieContainer = cookies;
            request.ContentLength = body.Length;
            using (var stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);

            XDocument response;
            try
            {
                using (var webResponse = (HttpWebResponse)request.GetResponse())
                using (var stream = webResponse.GetResponseStream())
                    response = XDocument.Load(stream);
            }
            catch (WebException ex)
            {
                // A SOAP fault comes with status 500 and a Fault body.
                if (ex.Response == null)
                    throw;
                string text;
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                    text = reader.ReadToEnd();
                var fault = text.Contains("faultstring") ? XDocument.Parse(text).Descendants("faultstring").FirstOrDefault() : null;
                throw new OPServiceException(fault != null ? fault.Value : ex.Message, -1, ex);
            }

            var result = response.Descendants(Ns + (operation + "Result")).FirstOrDefault();
            if (result == null)
                throw new OPServiceException(operation + " returned no result.", -1, null);
            if ((string)result.Element(Ns + "Success") == "false")
            {
                var error = result.Element(Ns + "Error");
                var message = error != null ? (string)error.Element(Ns + "Message") : null;
                var code = error != null ? (int?)error.Element(Ns + "ErrorCode") : null;
                throw new OPServiceException(string.IsNullOrEmpty(message) ? operation + " failed." : message, code ?? -1, null);
            }
            EventLogger.TraceDebug("{0} on {1} succeeded.", operation, url);
            return result;
        }
    }

    /// <summary>
    /// An error the service reported, with its error code (-1 when none).
    /// </summary>
    public class OPServiceException : Exception
    {
        public OPServiceException(string message, int errorCode, Exception inner) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }
}
