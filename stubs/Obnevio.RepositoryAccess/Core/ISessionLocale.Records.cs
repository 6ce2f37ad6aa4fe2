// Stand-in for the repository client SDK: default formatting, parsing and keeping of a session's culture.
namespace Obnevio.RepositoryAccess
{
    public partial interface ISessionLocale
    {
        string Format(object value);
        object Parse(string text);
        void Save();
    }
}
