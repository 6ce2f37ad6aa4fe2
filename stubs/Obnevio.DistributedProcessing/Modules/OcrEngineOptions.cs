// Stand-in for the distributed processing client SDK: the OCR engine settings of a job.
namespace Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface
{
    public class OcrEngineOptions
    {
        public enum OcrOptimizationMode
        {
            BestSpeed,
            HighAccuracy,
            BestAccuracy
        }

        public bool Decolumnize { get; set; }
        public string LanguageTag { get; set; }
        public OcrOptimizationMode OptimizationMode { get; set; }
        public bool AutoOrient { get; set; }
        public bool OcrEntriesInSubFolders { get; set; }
        public bool PerformImageCleanup { get; set; }
        public ImageCleanupOptions ImageCleanupOptions { get; set; }
        public bool SkipPagesThatAlreadyHaveText { get; set; }
    }
}
