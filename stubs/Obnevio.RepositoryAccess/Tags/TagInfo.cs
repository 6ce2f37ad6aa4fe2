// Stand-in for the repository client SDK: a tag, optionally secure and carrying a watermark.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class TagInfo
    {
        public TagInfo()
        {
            Description = "";
            WatermarkText = "";
            WatermarkPosition = WatermarkPosition.Center;
            WatermarkTextSize = 50;
            WatermarkIntensity = 30;
        }

        internal TagInfo(TagRecord r, Session session)
        {
            Id = r.Id;
            Name = r.Name;
            Description = r.Description;
            IsSecure = r.IsSecure;
            WatermarkText = r.WatermarkText;
            WatermarkPosition = (WatermarkPosition)r.WatermarkPosition;
            WatermarkTextSize = r.WatermarkTextSize;
            WatermarkRotationAngle = r.WatermarkRotationAngle;
            WatermarkIntensity = r.WatermarkIntensity;
        }

        internal TagRecord ToRecord()
        {
            return new TagRecord { Id = Id, Name = Name, Description = Description ?? "", IsSecure = IsSecure, WatermarkText = WatermarkText ?? "", WatermarkPosition = (int)WatermarkPosition, WatermarkTextSize = WatermarkTextSize, WatermarkRotationAngle = WatermarkRotationAngle, WatermarkIntensity = WatermarkIntensity };
        }

        public int Id { get; internal set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsSecure { get; set; }
        public string WatermarkText { get; set; }
        public WatermarkPosition WatermarkPosition { get; set; }
        public int WatermarkTextSize { get; set; }
        public int WatermarkRotationAngle { get; set; }
        public int WatermarkIntensity { get; set; }
    }
}
