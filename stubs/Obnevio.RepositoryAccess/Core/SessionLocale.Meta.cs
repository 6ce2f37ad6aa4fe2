// Stand-in for the repository client SDK: the culture of a session's locale.
using System.Globalization;

namespace Obnevio.RepositoryAccess
{
    public partial class SessionLocale
    {
        public CultureInfo Locale { get { return this; } }
    }
}
