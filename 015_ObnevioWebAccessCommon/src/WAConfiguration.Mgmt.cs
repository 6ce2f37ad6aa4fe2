using Obnevio.WebAccess.Common.Configurations;

namespace Obnevio.WebAccess.Common
{
    public partial class WAConfiguration
    {
        /// <summary>The secure share settings: &lt;FileShareSettings Enabled="…" Endpoint="…" …/&gt;.</summary>
        public IFileShareSettings FileShareSettings { get { return new FileShareSettings(Section("FileShareSettings")); } }
    }
}
