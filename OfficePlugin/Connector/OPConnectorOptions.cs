using System.Collections.Generic;
using Obnevio.OfficePlugin.Common;

namespace Obnevio.OfficePlugin.Connector
{
    /// <summary>
    /// The user's import settings for a repository, as the service gives them.
    /// </summary>
    public class OPConnectorOptions
    {
        /// <summary>Extensions kept as electronic files when no list is set.</summary>
        public const string DefaultConversionList = "*";

        public OPConnectorOptions()
        {
            EmailLinkTypes = new List<CommonLinkType>();
            EmailLinkType = new CommonLinkType();
            RecentImportFolder = "\\";
        }

        public bool ForceToRecentImportFolder { get; set; }
        public string RecentImportFolder { get; set; }
        public string DefaultImportFolder { get; set; }
        public bool EnableIndexPages { get; set; }
        public string ImportConversionList { get; set; }
        public List<CommonLinkType> EmailLinkTypes { get; private set; }
        public CommonLinkType EmailLinkType { get; set; }
        public int DefaultVolume { get; set; }
        public bool IndexPages { get; set; }
        public bool ImportPDFPages { get; set; }
        public bool ExtractOfficeDocumentText { get; set; }
        public string DefaultTemplate { get; set; }
        public string EmailDefaultTemplate { get; set; }
        public bool AutoApplyEmailFields { get; set; }
        public bool MailItemLinkToMessage { get; set; }
        public bool FileDistribution { get; set; }
        public bool SignOnImport { get; set; }
        public bool UseDefaultImportSignature { get; set; }
        public string ImportCertificateThumbprint { get; set; }
        public byte[] ImportSigningImage { get; set; }
        public string ImportSignComment { get; set; }
    }
}
