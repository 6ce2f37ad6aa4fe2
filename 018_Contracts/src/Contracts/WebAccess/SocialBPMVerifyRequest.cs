/*
 * Serializable request listing a host with repository GUIDs, names and server names. The
 * constructor starts all three lists empty, so callers can add to them without null checks.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    [Serializable()]
    public class SocialBPMVerifyRequest
    {
        public string host;
        public List<Guid> repoGuids;
        public List<string> repoNames;
        public List<string> serverNames;

        public SocialBPMVerifyRequest()
        {
            repoGuids = new List<Guid>();
            repoNames = new List<string>();
            serverNames = new List<string>();
        }
    }
}
