/*
 * Serializable data holding a conflicting name, a suggested replacement name, and an apply-to-all
 * display flag.
 */
using Newtonsoft.Json;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common
{
    [System.Serializable]
    public class NameConflictStatus
    {
        public string ConflictName;
        public string SuggestedName;
        public bool ShowApplyToAll;
    }
}
