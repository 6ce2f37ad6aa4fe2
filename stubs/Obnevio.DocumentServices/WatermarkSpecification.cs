// Stand-in for the document services SDK: a text watermark, with optional header and footer, stamped on exported pages.
using Obnevio.RepositoryAccess;

namespace Obnevio.DocumentServices
{
    public class WatermarkSpecification
    {
        public WatermarkSpecification()
        {
            Text = "";
            HeaderText = "";
            FooterText = "";
            Position = WatermarkPosition.Center;
            Span = 50;
            Intensity = 30;
        }

        public string Text { get; set; }

        /// <summary>Cell of the 3 by 3 page grid the text is centred in.</summary>
        public WatermarkPosition Position { get; set; }

        /// <summary>Width of the text, in percent of the page width.</summary>
        public int Span { get; set; }

        /// <summary>Rotation in degrees, counter-clockwise.</summary>
        public int Angle { get; set; }

        /// <summary>Darkness of the text in percent: 100 is black.</summary>
        public int Intensity { get; set; }

        public string HeaderText { get; set; }

        /// <summary>Font size of the header in points; 0 leaves the header out.</summary>
        public int HeaderScale { get; set; }

        public string FooterText { get; set; }

        /// <summary>Font size of the footer in points; 0 leaves the footer out.</summary>
        public int FooterScale { get; set; }
    }
}
