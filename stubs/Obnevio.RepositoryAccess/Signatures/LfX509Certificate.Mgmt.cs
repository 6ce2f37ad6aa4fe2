// Stand-in for the repository client SDK: the trustee a certificate of the repository's store is associated with (null for none).
using System.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public partial class LfX509Certificate
    {
        public SecurityIdentifier AssociatedSid { get; internal set; }
    }
}
