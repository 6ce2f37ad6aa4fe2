using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Obnevio.Metadata.ComponentModel;
using Obnevio.OfficePlugin.Base.Connector;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common;
using Obnevio.OfficePlugin.Connector.LFSOWrapper;

namespace Obnevio.OfficePlugin.Connector
{
    /// <summary>
    /// Reaches a repository through the web app's Office add-in service
    /// (App_Services/OfficeIntegrationService.asmx), whose address is the ServiceUrl setting.
    /// Signing in (Authenticate) binds the service session to the user's shared web session.
    /// </summary>
    public sealed class OPWebServiceConnector : IOPConnector
    {
        /// <summary>Bytes sent or fetched per call.</summary>
        private const int ChunkSize = 1024 * 1024;

        private readonly SoapClient client;
        private readonly string repository;
        private XElement authentication;

        public OPWebServiceConnector(string serviceUrl, string repository, bool isCloud = false)
        {
            client = new SoapClient(serviceUrl);
            this.repository = repository;
            var root = serviceUrl.Substring(0, serviceUrl.IndexOf("/App_Services/", StringComparison.OrdinalIgnoreCase) + 1);
            RepositoryAdapter = new RepositoryAdapter(repository, root, isCloud);
        }

        public string Name { get { return repository; } }

        public RepositoryAdapter RepositoryAdapter { get; private set; }

        /// <summary>
        /// Signs in with the shared web session key and the last user.
        /// </summary>
        public void Connect(string sharingKey, string lastUser)
        {
            authentication = client.Invoke("Authenticate", E("repositoryName", repository),
                E("options", new[] { E("SharingKey", sharingKey), E("LastUser", lastUser), E("Reconnect", false) }));
            EventLogger.LogInformation("Signed in to {0} as {1}.", repository, (string)authentication.Element(SoapClient.Ns + "UserName"));
        }

        private static XElement E(string name, object value)
        {
            return SoapClient.E(name, value);
        }

        private XElement Auth
        {
            get
            {
                if (authentication == null)
                    Connect(OPSettings.SharingKey, OPSettings.UserName);
                return authentication;
            }
        }

        private static string Text(XElement parent, string name)
        {
            var element = parent == null ? null : parent.Element(SoapClient.Ns + name);
            return element == null ? null : element.Value;
        }

        private static int Int(XElement parent, string name)
        {
            int value;
            return int.TryParse(Text(parent, name), out value) ? value : 0;
        }

        private static bool Bool(XElement parent, string name)
        {
            return Text(parent, name) == "true";
        }

        /// <summary>Calls the operation, signing in first when not yet signed in.</summary>
        private XElement Call(string operation, params XElement[] parameters)
        {
            if (authentication == null)
                Connect(OPSettings.SharingKey, OPSettings.UserName);
            return client.Invoke(operation, parameters);
        }

        public bool IsReadOnly()
        {
            return Bool(Auth, "ReadOnly");
        }

        public bool HasFeatureRight(CommonFeatureRights right)
        {
            return (Int(Auth, "FeatureRight") & (int)right) == (int)right;
        }

        public bool HasServerFeature(CommonServerFeature feature)
        {
            var features = Auth.Element(SoapClient.Ns + "ServerFeatures");
            return features != null && features.Elements().Any(f => string.Equals(f.Value, feature.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// AuditClasses holds the success mask ORed with the failure mask shifted one bit left.
        /// </summary>
        public bool IsAudited(CommonAuditClasses auditClass)
        {
            int mask = Int(Auth, "AuditClasses");
            return (mask & (int)auditClass) != 0 || ((mask >> 1) & (int)auditClass) != 0;
        }

        public ICollection<CommonAuditReason> GetAuditReasons()
        {
            var result = Call("GetAuditReasons", E("repositoryName", repository));
            var list = result.Element(SoapClient.Ns + "Result");
            return list == null ? new List<CommonAuditReason>() : list.Elements().Select(r => new CommonAuditReason
            {
                Id = Int(r, "Id"),
                Name = Text(r, "ReasonText"),
                Comment = Text(r, "Comment"),
            }).ToList();
        }

        public OPConnectorOptions GetOptions()
        {
            var r = Call("GetConnectionSettings", E("repositoryName", repository));
            var options = new OPConnectorOptions
            {
                RecentImportFolder = Text(r, "RecentImportFolder") ?? "\\",
                DefaultImportFolder = Text(r, "DefaultImportFolder"),
                EnableIndexPages = Bool(r, "EnableIndexPages"),
                ImportConversionList = Text(r, "ImportConversionList"),
                DefaultVolume = Int(r, "DefaultVolume"),
                IndexPages = Bool(r, "IndexPages"),
                ImportPDFPages = Bool(r, "ImportPDFPages"),
                ExtractOfficeDocumentText = Bool(r, "ExtractOfficeDocumentText"),
                DefaultTemplate = Text(r, "DefaultTemplate"),
                EmailDefaultTemplate = Text(r, "EmailDefaultTemplate"),
                AutoApplyEmailFields = Bool(r, "AutoApplyEmailFields"),
                MailItemLinkToMessage = Bool(r, "MailItemLinkToMessage"),
                FileDistribution = Bool(r, "FileDistribution"),
                SignOnImport = Bool(r, "SignOnImport"),
                UseDefaultImportSignature = Bool(r, "UseDefaultImportSignature"),
                ImportCertificateThumbprint = Text(r, "ImportCertificateThumbprint"),
                ImportSigningImage = Text(r, "ImportSigningImage") != null ? Convert.FromBase64String(Text(r, "ImportSigningImage")) : new byte[0],
                ImportSignComment = Text(r, "ImportSignComment"),
            };
            var linkType = r.Element(SoapClient.Ns + "EmailLinkType");
            if (linkType != null)
                options.EmailLinkType = ToLinkType(linkType);
            var linkTypes = r.Element(SoapClient.Ns + "EmailLinkTypes");
            if (linkTypes != null)
                options.EmailLinkTypes.AddRange(linkTypes.Elements().Select(ToLinkType));
            return options;
        }

        private static CommonLinkType ToLinkType(XElement e)
        {
            return new CommonLinkType { Id = Int(e, "Id"), Name = Text(e, "Name"), CounterpartName = Text(e, "CounterpartName"), IsSource = Bool(e, "IsSource") };
        }

        private static CommonEntry ToEntry(XElement result)
        {
            var e = result.Element(SoapClient.Ns + "ResultEntry");
            return new CommonEntry
            {
                Id = Int(e, "Id"),
                Name = Text(e, "Name"),
                Path = Text(e, "Path"),
                IsFolder = Text(e, "EntryType") == "Folder",
                Extension = Text(e, "Extension"),
                IsVersioned = Bool(e, "IsVersioned"),
                LinkGroupId = Int(e, "LinkGroupId"),
            };
        }

        public CommonEntry GetEntry(int id)
        {
            return ToEntry(Call("GetEntry", E("repositoryName", repository), E("entryId", id)));
        }

        public CommonEntry GetEntry(string path)
        {
            return ToEntry(Call("GetEntryByPath", E("repositoryName", repository), E("entryPath", path)));
        }

        public CommonMetadataValue GetEntryMetadata(int id)
        {
            var result = Call("GetEntryMetadata", E("repositoryName", repository), E("entryId", id));
            var m = result.Element(SoapClient.Ns + "ResultMetadata");
            var metadata = new CommonMetadataValue { TemplateName = Text(m, "TemplateName") };
            var fields = m == null ? null : m.Element(SoapClient.Ns + "FieldValues");
            if (fields != null)
            {
                foreach (var field in fields.Elements())
                {
                    var values = field.Element(SoapClient.Ns + "FieldValue");
                    metadata.Fields.Add(new KeyValuePair<string, string>(Text(field, "FieldName"),
                        values == null ? string.Empty : string.Join("; ", values.Elements().Select(v => v.Value))));
                }
            }
            return metadata;
        }

        public CommonEntry CreateDocument(string parentPath, string name, string extension, string mimeType, int volumeId, int linkGroupId)
        {
            var entry = new[]
            {
                E("Name", name),
                E("EntryType", "Document"),
                E("ClassificationLevel", -1),
                E("Extension", extension.TrimStart('.')),
                E("LinkGroupId", linkGroupId > 0 ? linkGroupId : -1),
                E("MimeType", mimeType),
                E("Volume", new[] { E("Name", string.Empty), E("Id", volumeId) }),
                E("Parent", new[] { E("Path", parentPath), E("EntryType", "Folder") }),
            };
            return ToEntry(Call("CreateEntry", E("repositoryName", repository), E("entry", entry), E("options", "AutoRename")));
        }

        public void ImportDocument(int entryId, string localPath, string extension)
        {
            var data = File.ReadAllBytes(localPath);
            string token = string.Empty;
            int offset = 0;
            do
            {
                int length = Math.Min(ChunkSize, data.Length - offset);
                var chunk = new byte[length];
                Array.Copy(data, offset, chunk, 0, length);
                offset += length;
                var result = Call("ImportElectDocument", E("repositoryName", repository), E("docId", entryId), E("efile", new[]
                {
                    E("Extension", extension.TrimStart('.')),
                    E("AutoGenerateText", false),
                    E("ElectFileToken", token),
                    E("TextToken", string.Empty),
                    E("TextData", new byte[0]),
                    E("TextLength", 0),
                    E("ElectDadaLength", length),
                    E("Data", chunk),
                    E("HasText", false),
                    E("HasMoreText", false),
                    E("HasMoreElect", offset < data.Length),
                }));
                token = Text(result, "ElectFileToken");
            }
            while (offset < data.Length);
        }

        public void CheckOut(int entryId)
        {
            Call("CheckOut", E("repositoryName", repository), E("entryId", entryId));
        }

        public void CheckIn(int entryId, string comment)
        {
            Call("CheckIn", E("repositoryName", repository), E("entryId", entryId), E("options", new[] { E("Comment", comment) }));
        }

        public void UndoCheckOut(int entryId)
        {
            Call("UndoCheckout", E("repositoryName", repository), E("entryId", entryId));
        }

        public void PutUnderVersionControl(int entryId, string comment)
        {
            Call("PutUnderVersionControl", E("repositoryName", repository), E("entryId", entryId), E("options", new[] { E("Comment", comment) }));
        }

        public void SetVersionComment(int entryId, string comment)
        {
            Call("SetVersionComment", E("repositoryName", repository), E("entryId", entryId), E("comment", comment));
        }

        private static XElement Reason(CommonAuditReason reason)
        {
            return reason == null ? null : E("reason", new[] { E("Id", reason.Id), E("Comment", reason.Comment), E("ReasonText", reason.Name) });
        }

        /// <summary>
        /// Fetches the export range by range; the first call makes the service export the file
        /// and hand back a token, its size and its extension.
        /// </summary>
        private string Export(Func<XElement, XElement> call, string localPath)
        {
            string token = string.Empty, extension = string.Empty;
            long size = -1, start = 0;
            using (var file = File.Create(localPath))
            {
                do
                {
                    var result = call(E("range", new[] { E("Token", token), E("Start", start), E("End", start + ChunkSize) }));
                    if (size < 0)
                    {
                        size = long.Parse(Text(result, "Size") ?? "0");
                        extension = Text(result, "Extension") ?? string.Empty;
                    }
                    token = Text(result, "Token");
                    var data = Convert.FromBase64String(Text(result, "RangeData") ?? string.Empty);
                    file.Write(data, 0, data.Length);
                    start += data.Length;
                    if (data.Length == 0)
                        break;
                }
                while (start < size);
            }
            return extension.TrimStart('.');
        }

        public string ExportEdoc(int entryId, ExportDocFormat format, CommonAuditReason reason, string localPath)
        {
            return Export(range => Call("ExportDocument", E("repositoryName", repository), E("docId", entryId), range, Reason(reason)), localPath);
        }

        public void ExportDocumentVersion(int entryId, int version, CommonAuditReason reason, string localPath)
        {
            Export(range => Call("ExportDocumentVersion", E("repositoryName", repository), E("docId", entryId), E("version", version), range, Reason(reason)), localPath);
        }

        public void Dispose()
        {
            authentication = null;
        }
    }
}
