using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.Threading;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using WebAccessHelper;
using Xunit;

namespace Obnevio.Tests.WebAccessHelperJobs
{
    /// <summary>The helper tests change the process's repository store setting, so they run alone.</summary>
    [CollectionDefinition("WebAccessHelper process", DisableParallelization = true)]
    public class HelperProcessCollection
    {
    }

    /// <summary>
    /// A fresh repository store (OBNEVIO_REPOSITORY_STORE) holding a logged-in admin session, and
    /// WebAccessHelper.exe started on it as the web app starts it with -listenurl on 127.0.0.1.
    /// </summary>
    public sealed class HelperProcess : IDisposable
    {
        const string Repository = "Repo";
        readonly string m_oldStore;
        readonly Process m_process;
        readonly ChannelFactory<IWebAccessHelperService> m_factory;

        public string Folder { get; }
        public Session Session { get; }
        public IWebAccessHelperService Proxy { get; }
        public Process Process { get { return m_process; } }

        public HelperProcess()
        {
            Folder = Path.Combine(Path.GetTempPath(), "wah-" + Guid.NewGuid().ToString("N"));
            string store = Path.Combine(Folder, "store");
            Directory.CreateDirectory(Path.Combine(store, Repository));
            File.WriteAllText(Path.Combine(store, Repository, "settings.json"), "{\"AdminPassword\":\"secret\"}");
            m_oldStore = Environment.GetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE");
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", store);
            Session = new Session();
            Session.LogIn("admin", "secret", new RepositoryRegistration("localhost", Repository));

            int port = ServerProcess.FreePort();
            var psi = new ProcessStartInfo("mono", string.Format("\"{0}\" -listenurl http://127.0.0.1:{1}/ -logdir \"{2}\" -parentpid {3} -loglevel 10 -operationlimit 4",
                HelperExe(), port, Path.Combine(Folder, "logs"), Process.GetCurrentProcess().Id))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["OBNEVIO_REPOSITORY_STORE"] = store;
            m_process = Process.Start(psi);
            var output = new System.Text.StringBuilder();
            m_process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            m_process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            m_process.BeginOutputReadLine();
            m_process.BeginErrorReadLine();
            try
            {
                ServerProcess.WaitForPort(port);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException(psi.Arguments + ": " + output, e);
            }
            m_factory = new ChannelFactory<IWebAccessHelperService>(new BasicHttpBinding { MaxReceivedMessageSize = 16 * 1024 * 1024 },
                new EndpointAddress("http://127.0.0.1:" + port + "/WebAccessHelper"));
            Proxy = m_factory.CreateChannel();
        }

        /// <summary>The helper as built in its own folder, next to its config and OfficePdfConverter.exe.</summary>
        static string HelperExe()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string configuration = dir.Name;
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "016_WebAccessHelper", "WebAccessHelper.csproj")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "016_WebAccessHelper", "bin", configuration, "WebAccessHelper.exe");
        }

        /// <summary>A document whose pages have a PNG image and the given text each.</summary>
        public DocumentInfo CreateDocument(string name, params string[] pageTexts)
        {
            var doc = new DocumentInfo(Session);
            doc.Create(Obnevio.RepositoryAccess.Folder.GetRootFolder(Session), name, "", EntryNameOption.AutoRename);
            foreach (string text in pageTexts)
            {
                PageInfo page = doc.AppendPage();
                byte[] png = PagePng(text);
                using (Stream s = page.WritePagePart(PagePart.Normal, png.Length))
                    s.Write(png, 0, png.Length);
                page.WriteTextData(text);
            }
            return doc;
        }

        static byte[] PagePng(string text)
        {
            using (var bitmap = new Bitmap(425, 550))
            using (var g = Graphics.FromImage(bitmap))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 40, 40, 200, 20);
                bitmap.SetResolution(50, 50);
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public static string Serialize(object o)
        {
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, o);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static T Deserialize<T>(string base64)
        {
            using (var ms = new MemoryStream(Convert.FromBase64String(base64)))
                return (T)new BinaryFormatter().Deserialize(ms);
        }

        /// <summary>The export options the web app sends (015's PdfExportHelper), with the session.</summary>
        public Dictionary<string, string> ExportOptions(string outputPath)
        {
            return new Dictionary<string, string>
            {
                { "SuperCompression", "0" }, { "IncludeAnnotations", "1" }, { "IncludeText", "1" }, { "ApplyRedactions", "0" },
                { "PdfAnnotations", "1" }, { "PdfA", "0" }, { "Lossless", "0" }, { "ImageQuality", "75" }, { "MaxBitDepth", "0" },
                { "BlackoutCharacter", "X" }, { "DemoLicense", "0" }, { "DemoLicenseString", "" }, { "Pages", "" }, { "Password", "" },
                { "Watermark", "" }, { "WatermarkIntensity", "30" }, { "ServerFeatures", "" }, { "PreferredSource", "IMAGE" },
                { "Session", Serialize(Session) }, { "OutputPath", outputPath },
            };
        }

        /// <summary>Polls the operation until it is done or failed, and returns its last status.</summary>
        public Dictionary<string, string> WaitForEnd(string operationId, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                Dictionary<string, string> status = Proxy.GetOperationStatus(operationId);
                string state;
                if (status.ContainsKey("ErrorMessage") || (status.TryGetValue("State", out state) && state != "Running"))
                    return status;
                if (DateTime.Now > end)
                    throw new TimeoutException("The operation did not end: " + string.Join(", ", status));
                Thread.Sleep(100);
            }
        }

        public string Begin(string name, Dictionary<string, string> options)
        {
            Dictionary<string, string> ret = Proxy.BeginOperation(name, options);
            Assert.True(ret.ContainsKey("OperationID"), string.Join(", ", ret));
            return ret["OperationID"];
        }

        public void Dispose()
        {
            ((IClientChannel)Proxy).Abort();
            m_factory.Abort();
            if (!m_process.HasExited)
                m_process.Kill();
            m_process.Dispose();
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", m_oldStore);
            try { Directory.Delete(Folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
