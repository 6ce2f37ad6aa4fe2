// Stand-in for the repository client SDK: a list of account references (the groups a directory account is linked to).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class AccountReferenceCollection : List<AccountReference>
    {
    }
}
