using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The business processes a user marked as favorites, kept as a comma separated list of ids
    /// in the setting "[SETTINGS]FavoriteBusinessProcesses".
    /// </summary>
    public class FavoriteBusinessProcesses
    {
        private const string Attribute = "[SETTINGS]FavoriteBusinessProcesses";

        public IEnumerable<int> GetFavoriteIds(WAUserSettings settings)
        {
            int id;
            return (settings[Attribute] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(s => int.TryParse(s, out id)).Select(int.Parse).Distinct().ToList();
        }
    }
}
