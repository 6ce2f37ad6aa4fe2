// Stand-in for the repository client SDK: the signed-in user's rights to a field (the repository keeps no rights per field: all of them).
namespace Obnevio.RepositoryAccess
{
    public partial class FieldInfo
    {
        public FieldRights GetEffectiveRights()
        {
            return FieldRights.All;
        }
    }
}
