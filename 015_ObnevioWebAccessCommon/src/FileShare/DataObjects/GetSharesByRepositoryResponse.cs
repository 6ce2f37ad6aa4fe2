using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// List of shares by repository.
    /// </summary>
    class GetSharesByRepositoryResponse
    {
        /// <summary>
        /// List of shares.
        /// </summary>
        public List<TokenDisplayInfo> RepositoryShares { get; set; }
    }
}
