/*
 * Serializable holder of account id, repository id and name, and repository size as a long.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class RepositoryBasicInfo
    {
        public string AccountID;
        public string RepositoryID;
        public string RepositoryName;
        public long RepositorySize;
    }
}
