/*
 * Describes a name clash: whether one exists, the conflicting entry's name and ID, a suggested
 * name, and which resolutions are allowed.
 */
namespace Contracts.WebAccess
{
    public class NameConflictInfo
    {
        public bool ConflictExists;
        public string NameSuggestion;
        public string NameConflictEntryName;
        public int NameConflictEntryId;
        public bool AllowOverwrite;
        public bool AllowNewVersion;
        public bool VersionControlled;
        public bool AllowEnableVersionTracking;
    }
}
