/*
 * Upgrades a configuration XML file in place from schema version 1 to 2, after copying the
 * original to an unused backup name. A missing SchemaVersion attribute counts as version 1. A file
 * already at version 2, at any other number or with a non-numeric version is left as it is.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Obnevio.WebAccess.Common.Configurations
{
    internal class ConfigurationSchemaMigrator
    {
        const int CurrentVersion = 2;
        public static void Migrate1to2(XDocument doc)
        {
            foreach (XElement element in doc.Descendants())
            {
                foreach (XAttribute attr in element.Attributes())
                {
                    // Each attribute value and each leaf element's text goes through
                    // XmlConvert.DecodeName, which turns escapes such as "_x0020_" back into a
                    // space.
                    attr.Value = XmlConvert.DecodeName(attr.Value);
                }
                if (!element.HasElements && !string.IsNullOrEmpty(element.Value))
                {
                    element.Value = XmlConvert.DecodeName(element.Value);
                }
            }
            doc.Root.SetAttributeValue("SchemaVersion", CurrentVersion);
            // need to find any realm
            var url = doc.Root.Descendants("LFDSSettings").Select(node => node.Attribute("RealmUrl")?.Value).FirstOrDefault();
            doc.Root.Add(new XElement("BaseUrl", url ?? ""));
        }

        public static void EnsureCurrentVersion(string path)
        {
            var doc = XDocument.Load(path);
            if (int.TryParse(doc.Root.Attribute("SchemaVersion")?.Value ?? "1", out var ver))
            {
                if (ver == CurrentVersion) { return; }
                if (ver == 1)
                {
                    Backup(path);
                    Migrate1to2(doc);
                    doc.Save(path);
                }
            }
        }

        private static void Backup(string oldfile)
        {
            string newfile;
            int i = 0;
            do
            {
                // Example: for C:\cfg\web.xml the names tried are web.bak.xml, web.bak_1.xml,
                // web.bak_2.xml and so on; the first one not on disk receives the copy.
                newfile = Path.GetDirectoryName(oldfile) + "\\" + Path.GetFileNameWithoutExtension(oldfile) + ".bak" + (i == 0 ? "" : "_" + i) + ".xml";
                ++i;
            } while (File.Exists(newfile));
            File.Copy(oldfile, newfile);
        }
    }
}
