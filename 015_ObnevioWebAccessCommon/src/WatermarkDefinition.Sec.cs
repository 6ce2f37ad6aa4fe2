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

        /// <summary>The user's (and Everyone's) optional watermarks by number; a setting that does not read as one is left out.</summary>
        public static List<WatermarkDefinition> GetOptionalWatermarks(WARepository repo)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            var definitions = new List<WatermarkDefinition>();
            foreach (string key in settings.GetKeysByPrefix("Settings", true))
            {
                Match match = s_settingName.Match(key);
                int id;
                if (match.Success && int.TryParse(match.Groups[1].Value, out id))
                {
                    try
                    {
                        definitions.Add(new WatermarkDefinition(id, settings[key]));
                    }
                    catch (FormatException ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }
            }
            return definitions.OrderBy(d => d.Id).ToList();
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
