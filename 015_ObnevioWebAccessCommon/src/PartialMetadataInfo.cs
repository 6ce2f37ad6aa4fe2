/*
 * A dictionary of metadata sections keyed by MetadataSectionFlags names. It carries the session
 * that section builders such as LinkWrapper pass to OtherEntryInfo.
 */
using System;
using System.Web.SessionState;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public class PartialMetadataInfo : Dictionary<string, Object>
    {
        private HttpSessionState m_session;

        public PartialMetadataInfo(HttpSessionState session)
        {
            m_session = session;
        }

        public HttpSessionState GetSession()
        {
            return m_session;
        }

        public void Set(MetadataSectionFlags section, Object value)
        {
            // Overwrites any existing section; for example, MetadataSectionFlags.Links is stored
            // under the key Links.
            this[Enum.GetName(typeof(MetadataSectionFlags), section)] = value;
        }
    }
}
