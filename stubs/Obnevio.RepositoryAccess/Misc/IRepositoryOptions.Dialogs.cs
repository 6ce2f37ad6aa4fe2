// Stand-in for the repository client SDK: the repository option the check-in dialogs read.
namespace Obnevio.RepositoryAccess
{
    public partial interface IRepositoryOptions
    {
        /// <summary>Whether documents outside version control get no new versions (setting "VersionTrackingDisabled").</summary>
        bool VersionTrackingDisabled { get; }
    }
}
