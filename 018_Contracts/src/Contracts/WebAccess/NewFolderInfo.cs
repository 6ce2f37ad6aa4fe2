namespace Contracts.WebAccess
{
    /// <summary>
    /// What creating a folder gave: the new folder's id and name, or, when the name was taken, a
    /// name to suggest instead (Created false).
    /// </summary>
    public class NewFolderInfo
    {
        public int Id;
        public string NewFolderName;
        public bool Created;
        public string SuggestedFolderName;
    }
}
