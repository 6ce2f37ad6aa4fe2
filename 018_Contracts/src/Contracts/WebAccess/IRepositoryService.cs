using System.Collections.Generic;
using WebAccessServices.HttpHandlers;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Log-in, password change and volume management of a repository.
    /// </summary>
    interface IRepositoryService
    {
        RepoLoginResult Login(string repoName, string username, string password);
        bool ChangePassword(string repoName, string oldPassword, string newPassword, string confirmPassword, string userName);
        Dictionary<string, object>[] GetVolumesForSearch(string repoName);
        RepositoryService.VolumeListingData[] GetVolumesForManagement(string repoName);
        void DeleteVolumes(string repoName, int[] volumeIds);
        void SetVolumesReadOnly(string repoName, int[] volumeIds);
        void SetVolumesReadWrite(string repoName, int[] volumeIds);
        void SetVolumesDisabled(string repoName, int[] volumeIds);
        void SetVolumesEnabled(string repoName, int[] volumeIds);
        void SetVolumesPermanent(string repoName, int[] volumeIds);
        void EnableVolumeChecksums(string repoName, int[] volumeIds);
        void DisableVolumeChecksums(string repoName, int[] volumeIds);
        void LockVolume(string repoName, int[] volumeIds);
        void UnlockVolume(string repoName, int[] volumeIds, string pwd);
        void DecompressVolume(string repoName, int[] volumeIds, string pwd);
        void CreateNewVolume(string repoName, RepositoryService.VolumeCreationData volumeData);
    }
}
