// Stand-in for the repository client SDK: how loosely a search matches words.
namespace Obnevio.RepositoryAccess
{
    public enum FuzzyType
    {
        Off = 0,
        Fuzzy,
        Stemmed,
    }
}
