// Stand-in for the repository client SDK: how loosely a search matches words.
namespace Obnevio.RepositoryAccess
{
    public enum FuzzyType
    {
        Off = 0,
        Fuzzy,
        Stemmed,
        UseModernSearch,
        /// <summary>Exact words: no fuzziness.</summary>
        Exact = Off,
        /// <summary>The server's fuzziness, by the fuzzy factor.</summary>
        Default = Fuzzy,
    }
}
