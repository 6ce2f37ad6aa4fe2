// Stand-in for the e-signature SOAP service: serves sign-in, templates, sending by template, envelope status and the address book on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ESignatureService
{
    /// <summary>
    /// Usage: ESignatureService PORT [DATAFILE]. DATAFILE (SampleData.xml beside the program if left
    /// out) holds the users, accounts, templates and address books; envelopes are kept in memory.
    /// The sign-in service and the API answer on any path, told apart by the namespace of the
    /// request. API calls carry the caller in HTTP Basic authentication.
    /// </summary>
    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData.xml");
            var store = new ESignatureStore(XDocument.Load(dataFile).Root);

            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("E-signature stand-in listening on http://127.0.0.1:{0}/", port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context, store);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private static void Handle(HttpListenerContext context, ESignatureStore store)
        {
            XElement request;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                request = XDocument.Parse(reader.ReadToEnd()).Root.Element(Soap + "Body").Elements().First();

            XElement response;
            try
            {
                if (request.Name.Namespace == ESignatureStore.CredentialNs)
                {
                    response = store.Login(request);
                }
                else
                {
                    XElement caller = store.Authenticate(context.Request.Headers["Authorization"]);
                    if (caller == null)
                    {
                        context.Response.StatusCode = 401;
                        context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"e-signature\"");
                        return;
                    }
                    response = store.Call(caller, request);
                }
            }
            catch (ServiceFault fault)
            {
                context.Response.StatusCode = 500;
                response = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Client"),
                    new XElement("faultstring", fault.Message));
            }

            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", response));
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
