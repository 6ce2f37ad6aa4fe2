/*
 * Pairs an XML setting node with a set of group SIDs; both start null.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obnevio.WebAccess.Common.UserSettings
{
    public class MultiGroupSetting
    {
        public XmlNode Setting;
        public HashSet<string> GroupSids;
    }
}
