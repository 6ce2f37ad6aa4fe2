// Stand-in for the group watermark library: the header, footer and watermark layout drawn on a page.
namespace IGSAccessDelegation
{
    public class GroupWatermarkSettings
    {
        public GroupWatermarkSettings(bool footerEnabled, int footerPointSize, string footerText,
            bool headerEnabled, int headerPointSize, string headerText,
            int position, int rotationAngle, int pointSize)
        {
            FooterEnabled = footerEnabled;
            FooterPointSize = footerPointSize;
            FooterText = footerText;
            HeaderEnabled = headerEnabled;
            HeaderPointSize = headerPointSize;
            HeaderText = headerText;
            Position = position;
            RotationAngle = rotationAngle;
            PointSize = pointSize;
        }

        public bool FooterEnabled { get; private set; }
        public int FooterPointSize { get; private set; }
        public string FooterText { get; private set; }
        public bool HeaderEnabled { get; private set; }
        public int HeaderPointSize { get; private set; }
        public string HeaderText { get; private set; }
        /// <summary>The grid cell of the watermark: row times three plus column.</summary>
        public int Position { get; private set; }
        public int RotationAngle { get; private set; }
        public int PointSize { get; private set; }
    }
}
