// Stand-in for the distributed processing client SDK: the names of the processing modules.
namespace Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface
{
    public static class ModuleTypes
    {
        public const string OcrModule = "OcrLfEntry";
    }
}
