// Stand-in for the repository client SDK: what a named user's licence allows.
namespace Obnevio.RepositoryAccess.Admin
{
    public partial class NamedUser
    {
        public NamedUserStatus Status { get; internal set; } = NamedUserStatus.Full;
    }
}
