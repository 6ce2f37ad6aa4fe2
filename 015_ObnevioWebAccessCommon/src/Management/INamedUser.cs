/*
 * Declares reading named user devices, deleting entries, and updating through lists of trustees to
 * add and to remove. It also checks a repository for named users.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface INamedUser
    {
        NamedUsersDevice[] GetContents(bool isAvante);

        void DeleteNamedUser(NamedUsersDevice[] entryList);

        void UpdateNamedUser(WebTypeTrustee[] appendList, WebTypeTrustee[] removeList);

        Boolean HasLFNamedUsers(String repository);
    }
}
