/*
 * Serializable entry for one named-user device: name, details, device type, status, trustee type,
 * id and read-only flag.
 */
using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class NamedUsersDevice
    {
        public string Name;
        public string Details;
        public NamedUsersDevicesType DeviceType;
        public NamedUserStatus Status;
        public WebTrusteeType Type;
        public string ID;
        public bool ReadOnlyAccess;
    }
}
