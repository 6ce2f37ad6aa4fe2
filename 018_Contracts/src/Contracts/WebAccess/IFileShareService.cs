/*
 * Declares one internal call that revokes file shares for given recipients in a repository.
 */
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    interface IFileShareService
    {
        void RevokeShare(string repoName, string[] fileShareRecipients);
    }
}
