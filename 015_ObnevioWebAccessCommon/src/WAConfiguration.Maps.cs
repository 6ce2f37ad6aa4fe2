namespace Obnevio.WebAccess.Common
{
    public partial class WAConfiguration
    {
        public override IMapIntegrationSettings MapSettings { get { return new MapIntegrationSettings(Section("MapIntegrationSettings")); } }
    }
}
