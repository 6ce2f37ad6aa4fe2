// Stand-in for the repository client SDK: what tokens such as %(Entry Name) are filled from.
namespace Obnevio.RepositoryAccess
{
    public interface ITokenSubstitutionContext
    {
    }
}
