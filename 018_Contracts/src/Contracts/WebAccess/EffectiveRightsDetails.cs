/*
 * Two plain data types. EffectiveRightsDetails pairs a SID and an access right number with a
 * details string. TrusteeSearchParam is a serializable set of switches named for user and group
 * sources, plus flags for skipping the Everyone group and trying an exact match, and a search id.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Web.Util;

namespace Contracts.WebAccess
{
    public class EffectiveRightsDetails
    {
        public string SID;
        public int AccessRight;
        public string Details;
    }

    [Serializable()]
    public class TrusteeSearchParam
    {
        public bool LfUsers
        {
            get;
            set;
        }
        public bool LfGroups
        {
            get;
            set;
        }
        public bool LfdsUsers
        {
            get;
            set;
        }
        public bool LfdsGroups
        {
            get;
            set;
        }
        public bool DomainUsers
        {
            get;
            set;
        }
        public bool DomainGroups
        {
            get;
            set;
        }
        public bool SkipEveryoneGroup
        {
            get;
            set;
        }
        public bool TryExactMatch
        {
            get;
            set;
        }
        public int SearchId
        {
            get;
            set;
        }
    }
}
