/*
 * Declares internal lookups for an entry's icon path and its path nodes up to the root; each node
 * is an untyped string-keyed dictionary.
 */
using System.Collections.Generic;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    interface IBreadCrumbService
    {
        string GetIconPathFromEntry(string repoName, int entryId);
        Dictionary<string, object>[] GetPathNodesToRoot(string repoName, int entryId);
        Dictionary<string, object>[] GetPathNodesToRootEnforce(string repoName, int entryId, bool enforced);
    }
}
