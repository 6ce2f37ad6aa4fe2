using System.IO;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    public partial class MFUWebService
    {
        /// <summary>
        /// Imports the finished scan: a new document of the file's name (without its extension) in
        /// the folder, by the import job the import page starts; returns the job's token.
        /// </summary>
        private string AddToken(string token, string repoName, string fileName, string folderID)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
            FolderInfo folder = Folder.GetFolderInfo(int.Parse(folderID), repo.Session);
            ImportParameters parameters = new ImportParameters
            {
                RepositoryName = repoName,
                Handle = token,
                DestName = Path.GetFileNameWithoutExtension(fileName),
                DestFolder = folder.Path,
                ClassificationLevel = -1,
            };
            return new ImportTask(repo, parameters).Start(WASession).ToString();
        }
    }
}
