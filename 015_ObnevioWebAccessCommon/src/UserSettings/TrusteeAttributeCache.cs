/*
 * Holds a serializable pair of fields, a trustee attribute collection and a string-to-string map,
 * both null until a caller assigns them.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.UserSettings
{
    [Serializable]
    public class TrusteeAttributeCache
    {
        public TrusteeAttributeCollection trusteeAttrObj = null;
        public Dictionary<string, string> cachedAttributes = null;
    }
}
