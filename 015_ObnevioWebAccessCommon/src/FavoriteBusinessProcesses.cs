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

        public void AddFavoriteProcess(WAUserSettings settings, int processId)
        {
            SetFavoriteIds(settings, GetFavoriteIds(settings).Where(id => id != processId).Concat(new[] { processId }));
        }

        public void RemoveFavoriteProcess(WAUserSettings settings, int processId)
        {
            SetFavoriteIds(settings, GetFavoriteIds(settings).Where(id => id != processId));
        }

        private void SetFavoriteIds(WAUserSettings settings, IEnumerable<int> ids)
        {
            settings[Attribute] = string.Join(",", ids);
            settings.Update();
        }
    }
}
