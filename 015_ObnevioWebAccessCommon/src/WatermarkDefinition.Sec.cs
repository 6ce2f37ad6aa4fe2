using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    /// <summary>The user's optional watermarks as the watermark pickers offer them.</summary>
    public partial class WatermarkDefinition
    {
        private static readonly Regex s_settingName = new Regex(@"^\[Settings\]OptionalWatermark(\d+)$", RegexOptions.IgnoreCase);

        /// <summary>The number the pickers send back for this definition (its setting's number).</summary>
        public int WatermarkIndex
        {
            get { return Id; }
        }

        /// <summary>Whether the user applies optional watermarks (the option "[SETTINGS]ApplyOptionalWatermark").</summary>
        public static bool UseOptionalWatermark(WARepository repo)
        {
            return repo.SettingsCache.GetUserSettings(repo, true).ApplyOptionalWatermark;
        }

        /// <summary>
        /// The number of the optional watermark the user chose for exports
        /// ("[Settings]OptionalWatermarkExport"), -1 for none; with mustExist also -1 when no
        /// optional watermark has that number.
        /// </summary>
        public static int GetExportWatermark(WARepository repo, bool mustExist)
        {
            int id;
            if (!int.TryParse(repo.SettingsCache.GetUserSettings(repo, true)["[Settings]OptionalWatermarkExport"], out id)
                || (mustExist && !GetOptionalWatermarks(repo).Any(d => d.Id == id)))
            {
                return -1;
            }
            return id;
        }
    }
}
