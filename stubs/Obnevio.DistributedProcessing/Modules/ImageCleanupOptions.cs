// Stand-in for the distributed processing client SDK: the image clean-up before OCR.
namespace Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface
{
    public class ImageCleanupOptions
    {
        public bool Deskew { get; set; }
        public bool Despeckle { get; set; }
        public bool HorizontalLineRemoval { get; set; }
        public bool VerticalLineRemoval { get; set; }
        public bool LineRemovalCharProtection { get; set; }
        public bool Rotate { get; set; }
        public int RotationAmountInDegrees { get; set; }
        public int SpeckleSizeInPixels { get; set; }
    }
}
