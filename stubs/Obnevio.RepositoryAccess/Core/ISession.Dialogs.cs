// Stand-in for the repository client SDK: the session's culture, as the folder-with-metadata page reads it.
using System.Globalization;

namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        CultureInfo Locale { get; }
    }
}
