// Stand-in for the repository SDK's licence regimes of a repository server.
namespace Obnevio.RepositoryAccess
{
    public enum LicenseRegime
    {
        NotSpecified,
        Enterprise,
        Named,
        NamedUser,
        GroupCredential,
    }
}
