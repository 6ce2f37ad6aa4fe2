namespace Obnevio.WebAccess.Common
{
    public partial class WAConfiguration
    {
        public override ILFDSSettings LFDSSettings { get { return new LFDSSettings(Section("LFDSSettings")); } }
    }
}
