// Stand-in for the repository client SDK: a session's locale seen as the portable locale interface.
namespace Obnevio.RepositoryAccess
{
    public partial class SessionLocale : ILfLocale
    {
    }
}
