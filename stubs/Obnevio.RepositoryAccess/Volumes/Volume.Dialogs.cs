// Stand-in for the repository client SDK: a volume's rights looked up by its name (the check-in dialogs).
namespace Obnevio.RepositoryAccess
{
    public static partial class Volume
    {
        public static VolumeRights GetEffectiveRights(string name, ISession session)
        {
            return GetInfo(name, session).GetEffectiveRights();
        }
    }
}
