using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    public partial class WatermarkDefinition
    {
        private const string OptionalWatermarkAttribute = "[Settings]OptionalWatermark";

        /// <summary>The user's optional watermarks by number; values not of the definition's form are left out.</summary>
        public static List<WatermarkDefinition> GetOptionalWatermarks(WARepository repo)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            List<WatermarkDefinition> watermarks = new List<WatermarkDefinition>();
            foreach (int id in OptionalWatermarkIds(settings))
            {
                try
                {
                    watermarks.Add(new WatermarkDefinition(id, settings[OptionalWatermarkAttribute + id.ToString(CultureInfo.InvariantCulture)]));
                }
                catch (FormatException ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
            return watermarks;
        }

        /// <summary>Adds an optional watermark under the next free number; throws FormatException for a definition not of that form.</summary>
        public static void AddOptionalWatermark(WARepository repo, string definition)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            int id = OptionalWatermarkIds(settings).DefaultIfEmpty(0).Max() + 1;
            WriteOptionalWatermark(settings, id, new WatermarkDefinition(id, definition).ToString());
        }

        public static void EditOptionalWatermark(WARepository repo, string index, string definition)
        {
            int id = int.Parse(index, NumberStyles.Integer, CultureInfo.InvariantCulture);
            WriteOptionalWatermark(repo.SettingsCache.GetUserSettings(repo, true), id, new WatermarkDefinition(id, definition).ToString());
        }

        public static void DeleteOptionalWatermark(WARepository repo, string index)
        {
            int id = int.Parse(index, NumberStyles.Integer, CultureInfo.InvariantCulture);
            WriteOptionalWatermark(repo.SettingsCache.GetUserSettings(repo, true), id, null);
        }

        private static IEnumerable<int> OptionalWatermarkIds(WAUserSettings settings)
        {
            int id = 0;
            return settings.GetKeysByPrefix("Settings", false)
                .Where(k => k.Length > OptionalWatermarkAttribute.Length && k.StartsWith(OptionalWatermarkAttribute, StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(k.Substring(OptionalWatermarkAttribute.Length), NumberStyles.None, CultureInfo.InvariantCulture, out id))
                .Select(k => int.Parse(k.Substring(OptionalWatermarkAttribute.Length), CultureInfo.InvariantCulture))
                .OrderBy(i => i)
                .ToList();
        }

        private static void WriteOptionalWatermark(WAUserSettings settings, int id, string value)
        {
            settings.SetUserAttribute(OptionalWatermarkAttribute + id.ToString(CultureInfo.InvariantCulture), value);
            settings.Update();
        }
    }
}
