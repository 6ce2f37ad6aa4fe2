using System;
using System.Globalization;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One of a user's optional watermarks, kept in the user setting
    /// "[Settings]OptionalWatermark{Id}" as "horizontal|vertical|rotation|span|text": the cell of
    /// the page's 3 by 3 grid (0 left/top, 1 centre, 2 right/bottom), the angle in degrees, the
    /// width in percent of the page and the text (which may itself hold '|').
    /// </summary>
    [Serializable]
    public partial class WatermarkDefinition
    {
        /// <summary>Reads a definition; throws FormatException for a value not of that form.</summary>
        public WatermarkDefinition(int id, string definition)
        {
            if (string.IsNullOrEmpty(definition))
            {
                throw new FormatException("Empty watermark definition " + id);
            }
            string[] parts = definition.Split(new[] { '|' }, 5);
            if (parts.Length != 5)
            {
                throw new FormatException("Invalid watermark definition " + id);
            }
            Id = id;
            HorizontalPosition = ReadNumber(parts[0], 0, 2);
            VerticalPosition = ReadNumber(parts[1], 0, 2);
            RotationAngle = ReadNumber(parts[2], -360, 360);
            SpanPercentage = ReadNumber(parts[3], 1, 100);
            WatermarkText = parts[4];
        }

        public int Id { get; private set; }

        public string WatermarkText { get; private set; }

        public int HorizontalPosition { get; private set; }

        public int VerticalPosition { get; private set; }

        public int RotationAngle { get; private set; }

        public int SpanPercentage { get; private set; }

        public override string ToString()
        {
            return string.Join("|", HorizontalPosition, VerticalPosition, RotationAngle, SpanPercentage, WatermarkText);
        }

        private static int ReadNumber(string text, int min, int max)
        {
            int value = int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (value < min || value > max)
            {
                throw new FormatException(string.Format("{0} is not between {1} and {2}", value, min, max));
            }
            return value;
        }

        /// <summary>
        /// The user's choice for the next exports: the optional watermark with this number
        /// ("[Settings]OptionalWatermarkExport"); a value that names none exports without one.
        /// </summary>
        public static void SetExportWatermark(WARepository repo, string watermarkNumber)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            settings["[Settings]OptionalWatermarkExport"] = watermarkNumber ?? string.Empty;
            settings["[WebAccess]IgnoreUseOptWatermarkExport"] = null;
        }

        /// <summary>Exports made now leave the optional watermark out, whatever the user chose.</summary>
        public static void SetIgnoreExportWatermark(WARepository repo)
        {
            repo.SettingsCache.GetUserSettings(repo, true)["[WebAccess]IgnoreUseOptWatermarkExport"] = "Yes";
        }
    }
}
