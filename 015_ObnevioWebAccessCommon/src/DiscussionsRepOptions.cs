/*
 * Rights start at 10000 and count up to 10002, each with a Discussion-prefixed alias of equal
 * value; scope values are distinct bits, so e.g. SubFolders | SubDocuments gives 3.
 */
using Microsoft.VisualBasic;
using System.Configuration.Provider;

namespace Obnevio.WebAccess.Common
{
    public enum DiscussionsRights
    {
        Read = 10000,
        Create,
        Edit,
        DiscussionRead = Read,
        DiscussionCreate = Create,
        DiscussionEdit = Edit
    }

    public enum DiscussionsScopeFlags
    {
        ImmediateChildren = 8,
        ThisEntry = 4,
        SubFolders = 2,
        SubDocuments = 1
    }
}
