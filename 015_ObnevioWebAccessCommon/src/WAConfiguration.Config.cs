namespace Obnevio.WebAccess.Common
{
    public partial class WAConfiguration
    {
        /// <summary>&lt;CloudImportServicesSettings Url="…" OneDriveEnabled="…" …/&gt;.</summary>
        public ICloudImportServicesSettings CloudImportServicesSettings { get { return new CloudImportServicesSettings(Section("CloudImportServicesSettings")); } }

        /// <summary>&lt;OfficeAddinsSettings Enabled="…" BaseUrl="…"/&gt;.</summary>
        public IOfficeAddinsSettings OfficeAddinsSettings { get { return new OfficeAddinsSettings(Section("OfficeAddinsSettings")); } }

        /// <summary>The attribute ExtraEndpoint of &lt;LFDSSettings&gt; (off when missing).</summary>
        public bool LFDSExtraEndpoint { get { return StringUtil.GetBooleanValue(Section("LFDSSettings").GetAttribute("ExtraEndpoint", ""), false); } }
    }
}
