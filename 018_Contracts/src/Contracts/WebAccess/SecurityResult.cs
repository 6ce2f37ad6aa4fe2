/*
 * Serializable pair of string-keyed dictionaries mapping to volume and entry security objects;
 * both properties stay null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Security;

namespace Contracts.WebAccess
{
    [Serializable]
    public class SecurityResult
    {
        public Dictionary<string, VolumeSecurityObject> volumeRights { get; set; }
        public Dictionary<string, EntrySecurityObject> entryRights { get; set; }
    }
}
