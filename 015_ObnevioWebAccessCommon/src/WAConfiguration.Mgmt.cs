using Obnevio.WebAccess.Common.Configurations;

namespace Obnevio.WebAccess.Common
{
    public partial class WAConfiguration
    {
        /// <summary>The secure share settings: &lt;FileShareSettings Enabled="…" Endpoint="…" …/&gt;.</summary>
        public IFileShareSettings FileShareSettings { get { return new FileShareSettings(Section("FileShareSettings")); } }

        /// <summary>&lt;ExternalLinks&gt;&lt;MobileServer Enabled="…" …/&gt;&lt;AuditTrailServer …/&gt;&lt;AnalyticsServer …/&gt;&lt;ACSServer …/&gt;&lt;/ExternalLinks&gt;.</summary>
        public override IExternalLinks ExternalLinks { get { return new ExternalLinks(Section("ExternalLinks")); } }
    }
}
