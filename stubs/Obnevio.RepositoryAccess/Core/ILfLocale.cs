// Stand-in for the repository client SDK: formatting values in a session's locale.
namespace Obnevio.RepositoryAccess
{
    public interface ILfLocale
    {
        string Format(object value, LocaleFormat format);
    }
}
