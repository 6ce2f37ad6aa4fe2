/*
 * Defines the names of the Office plugin messages and a serializable event that carries an event
 * name, document ids and a repository name.
 */
using System;

namespace Obnevio.WebAccess.App_Services
{
    public static class OfficePluginMessage
    {
        public const string OfficePluginDisconnect = "OfficePluginDisconnect";
        public const string CheckedOut = "CheckedOut";
        public const string CheckedIn = "CheckedIn";
    }
    
    [Serializable]
    public class OfficePluginEvent
    {
        public string eventName { get; set; }
        public int[] docIds { get; set; }
        public string repository { get; set; }
    }
}
