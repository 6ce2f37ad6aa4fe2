using System.Collections.Generic;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Page information and property changes of the entry properties page.
    /// </summary>
    interface IPropertiesService
    {
        PageInfoListingDatum GetPageInfo(string repoName, int documentId, int start, int end);
        bool IsValidTrusteeName(string repoName, string trusteeName);
        string SavePropertyChanges(string repoName, int entryId, Dictionary<string, object> changes);
    }
}
