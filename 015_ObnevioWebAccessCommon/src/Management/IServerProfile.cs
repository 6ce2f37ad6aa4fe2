/*
 * Declares server profile upkeep by integer id: list, read, set, create and delete several at
 * once. LDAP server profiles have a separate read call.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IServerProfile
    {

        WebServerProfile[] GetServerProfilesList();

        WebServerProfile GetServerProfilesInfo(Int32 id);

        void SetServerProfileInfo(Int32 id, WebServerProfile info);

        Int32 CreateServerProfile(WebServerProfile info);

        WebServerProfile GetLdapServerProfilesInfo(Int32 id);

        void DeleteServerProfiles( Int32[] idList );
    }
}
