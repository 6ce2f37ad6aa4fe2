/*
 * Holds the share records returned for one repository user, one entry per share.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    internal class GetSharesByRepositoryUserResponse
    {
        public List<TokenDisplayInfo> RepositoryShares { get; set; }
    }
}
