namespace Obnevio.WebAccess.Common
{
    public partial class HiddenFeatures
    {
        public bool HideLinkGroups { get { return Hides("LinkGroups"); } }
    }
}
