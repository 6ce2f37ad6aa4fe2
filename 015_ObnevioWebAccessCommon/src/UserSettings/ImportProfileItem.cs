/*
 * Holds one import profile's settings as public fields with no logic of its own; only
 * filenameTokens is initialized, so every other reference field stays null until a caller sets it.
 */
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.UserSettings
{
    public class ImportProfileItem
    {
        public string name;
        public int templateId;
        public int volumeId;
        public string docName;
        public string docPath;
        public ObjectOwnerType type;
        public List<string> filenameTokens = new List<string>();
        public string[] importProfileGroupSids;
        public string[] importProfileGroupNames;
        public bool applicable;
        public string filenameDelimiter;
        public bool isGlobal;
        public string rawValue;
    }
}
