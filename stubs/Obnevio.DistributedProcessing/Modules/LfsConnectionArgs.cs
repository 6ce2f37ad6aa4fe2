// Stand-in for the distributed processing client SDK: how an OCR job reaches the repository (server, repository, delegated account).
namespace Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface
{
    public class LfsConnectionArgs
    {
        public string ServerHostName { get; set; }
        public string RepositoryName { get; set; }
        public string DelegatedAccessTokenUserName { get; set; }
        public string DelegatedAccessTokenPassword { get; set; }
        public int Port { get; set; }
        public int SecurePort { get; set; }
    }
}
