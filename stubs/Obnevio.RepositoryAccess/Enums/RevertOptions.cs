// Stand-in for the repository client SDK: how a document is reverted to a version.
namespace Obnevio.RepositoryAccess
{
    [System.Flags]
    public enum RevertOptions
    {
        None = 0,
        /// <summary>Revert even when field values the version lacks are lost.</summary>
        OverrideFieldLoss = 1,
    }
}
