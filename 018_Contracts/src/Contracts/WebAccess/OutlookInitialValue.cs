using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// The user's message import settings: the template's id and the Outlook property mapped to
    /// each field name.
    /// </summary>
    public class OutlookInitialValue
    {
        public int templateID;
        public Dictionary<string, string> mapping;
    }
}
