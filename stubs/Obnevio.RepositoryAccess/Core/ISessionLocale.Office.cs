// Stand-in for the repository client SDK: reading a value written in the session's culture.
namespace Obnevio.RepositoryAccess
{
    public partial interface ISessionLocale
    {
        object Parse(string text, LocaleFormat format);
    }
}
