namespace Obnevio.WebAccess.Common
{
    /// <summary>The watermarks the web app puts on page images and exports.</summary>
    public static class WatermarkSpecHelper
    {
        /// <summary>
        /// Whether pages carry the demonstration watermark: the web app runs on a demonstration
        /// licence. Throws LicenseException when there is no valid licence.
        /// </summary>
        public static bool HasDemoLicense(LFSO91Lib.LFDatabase db)
        {
            return License.GetLicense().IsDemo;
        }

        // The specifications below are those the web app's in-process PDF export stamps; the
        // helper process builds the same from the options it is sent.

        /// <summary>A group watermark: the text, laid out as the repository's watermark options say.</summary>
        public static Obnevio.DocumentServices.WatermarkSpecification CreateGroupWatermark(string text, WARepository repo)
        {
            Obnevio.RepositoryAccess.IRepositoryOptions o = repo.RepositoryOptions;
            return new Obnevio.DocumentServices.WatermarkSpecification
            {
                Text = text,
                Position = GridPosition(o.WatermarkXPosition, o.WatermarkYPosition),
                Span = o.WatermarkPointSize,
                Angle = o.WatermarkRotationAngle,
                Intensity = repo.GroupWatermarkIntensity,
                HeaderText = o.WatermarkHeader,
                HeaderScale = o.WatermarkHeaderPointSize,
                FooterText = o.WatermarkFooter,
                FooterScale = o.WatermarkFooterPointSize,
            };
        }

        /// <summary>The watermark of a security tag, as the tag defines it.</summary>
        public static Obnevio.DocumentServices.WatermarkSpecification CreateTagWatermark(int tagId, WARepository repo)
        {
            Obnevio.RepositoryAccess.TagInfo tag = Obnevio.RepositoryAccess.Tag.GetInfo(tagId, repo.Session);
            return new Obnevio.DocumentServices.WatermarkSpecification
            {
                Text = tag.WatermarkText,
                Position = tag.WatermarkPosition,
                Span = tag.WatermarkTextSize,
                Angle = tag.WatermarkRotationAngle,
                Intensity = tag.WatermarkIntensity > 0 ? tag.WatermarkIntensity : 30,
                HeaderText = "",
                FooterText = "",
            };
        }

        /// <summary>One of the user's optional watermarks, with the intensity of optional watermarks.</summary>
        public static Obnevio.DocumentServices.WatermarkSpecification CreateOptionalWatermark(WatermarkDefinition definition, WARepository repo)
        {
            return new Obnevio.DocumentServices.WatermarkSpecification
            {
                Text = definition.WatermarkText,
                Position = GridPosition(definition.HorizontalPosition, definition.VerticalPosition),
                Span = definition.SpanPercentage,
                Angle = definition.RotationAngle,
                Intensity = GetOptionalWatermarkIntensity(repo),
                HeaderText = "",
                FooterText = "",
            };
        }

        /// <summary>The demonstration licence's line at the foot of every page.</summary>
        public static Obnevio.DocumentServices.WatermarkSpecification CreateDemoWatermark()
        {
            return new Obnevio.DocumentServices.WatermarkSpecification
            {
                Text = Obnevio.WebAccess.Resources.StringTable.GetString("DEMONSTRATION_LICENSE"),
                Position = GridPosition(1, 2),
                Span = 50,
                Angle = 0,
                Intensity = 30,
                HeaderText = "",
                FooterText = "",
            };
        }

        /// <summary>
        /// Darkness in percent of optional watermarks: the repository setting
        /// "OptionalWatermarkIntensity" when it is 1 to 100, else that of group watermarks.
        /// </summary>
        public static int GetOptionalWatermarkIntensity(WARepository repo)
        {
            int intensity;
            if (int.TryParse(repo.RepositoryOptions["OptionalWatermarkIntensity"], out intensity) && intensity > 0 && intensity <= 100)
            {
                return intensity;
            }
            return repo.GroupWatermarkIntensity;
        }

        /// <summary>The cell of the page's 3 by 3 grid: x 0 to 2 left to right, y 0 to 2 top to bottom.</summary>
        private static Obnevio.RepositoryAccess.WatermarkPosition GridPosition(int x, int y)
        {
            return (Obnevio.RepositoryAccess.WatermarkPosition)(y * 3 + x);
        }
    }
}
