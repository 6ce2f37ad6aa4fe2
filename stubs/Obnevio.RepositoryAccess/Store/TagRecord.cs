// Stand-in for the repository server's tags: one tag, optionally secure and with a watermark.
namespace Obnevio.RepositoryAccess.Store
{
    internal class TagRecord
    {
        public int Id;
        public string Name;
        public string Description = "";
        public bool IsSecure;
        public string WatermarkText = "";
        public int WatermarkPosition = 4;
        public int WatermarkTextSize = 50;
        public int WatermarkRotationAngle;
        public int WatermarkIntensity = 30;
    }
}
