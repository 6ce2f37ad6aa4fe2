using System;
using System.IO;
using System.Xml;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Reads and writes the site's custom configuration files (paths like "~/Config/X.xml" under
    /// the web app's folder), the same files for every repository. A file that is missing or not
    /// well-formed reads as the default document given.
    /// </summary>
    internal abstract class OnPremisesCustomSource : ICustomSource
    {
        public XmlDocument ReadFile(string repoName, string path, string defaultFile)
        {
            string file = MapPath(path);
            var doc = new XmlDocument { XmlResolver = null };
            if (File.Exists(file))
            {
                try
                {
                    doc.Load(file);
                    return doc;
                }
                catch (XmlException ex)
                {
                    Logger.LogImportantException(ex);
                }
            }
            doc.LoadXml(defaultFile);
            return doc;
        }

        public void WriteFile(XmlDocument doc, string repoName, string path)
        {
            string file = MapPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            doc.Save(file);
        }

        private static string MapPath(string path)
        {
            return Path.Combine(Configuration.GetInstallPath(), path.TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar));
        }
    }
}
