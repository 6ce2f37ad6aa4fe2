// Stand-in for the repository SDK's FolderConflictStrategy: what a briefcase import does when a folder it brings already exists.
namespace Obnevio.RepositoryAccess
{
    public enum FolderConflictStrategy
    {
        /// <summary>Stops the import at the first folder that exists already.</summary>
        StopImport = 0,
        /// <summary>Creates the folder under a new (unique) name.</summary>
        CreateNewFolders = 1
    }
}
