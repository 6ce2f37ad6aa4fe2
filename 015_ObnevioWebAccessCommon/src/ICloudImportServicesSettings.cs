/*
 * Declares the cloud import service settings: its URL, a read-only install path, enable flags and
 * client keys for OneDrive and Google Drive, and a call to restart CIS.
 */
namespace Obnevio.WebAccess.Common
{
    public interface ICloudImportServicesSettings
    {
        string Url { get; set; }
        string InstallPath { get; }
        bool OneDriveEnabled { get; set; }
        string OneDriveClientID { get; set; }
        string OneDriveAppKey { get; set; }
        string OneDriveRedirectURI { get; set; }
        bool GoogleDriveEnabled { get; set; }
        string GoogleDriveClientID { get; set; }
        string GoogleDriveAppKey { get; set; }
        void RestartCIS();
    }
}
