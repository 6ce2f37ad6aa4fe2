using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class MetadataUtility
    {
        /// <summary>
        /// The display name of a template, field or tag in the user's language, from its localized
        /// names (the culture's own name first, then its language's); null when it has none.
        /// </summary>
        public static string getDisplayName(string name, Dictionary<string, PropertyCollection> properties, WARepository repo)
        {
            PropertyCollection collection;
            if (name == null || properties == null || !properties.TryGetValue(name, out collection) || collection == null || collection.languages == null)
                return null;
            CultureInfo culture = CultureInfo.CurrentUICulture;
            PropertyPair pair = collection.languages.FirstOrDefault(p => string.Equals(p.key, culture.Name, StringComparison.OrdinalIgnoreCase))
                ?? collection.languages.FirstOrDefault(p => p.key != null && string.Equals(p.key.Split('-')[0], culture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase));
            return pair == null ? null : pair.value;
        }

        /// <summary>The repository path of the folder holding the entry ("\" for an entry in the root folder).</summary>
        public static string GetParentFolderPath(EntryInfo entry)
        {
            string path = entry.Path ?? "";
            int last = path.TrimEnd('\\').LastIndexOf('\\');
            return last <= 0 ? "\\" : path.Substring(0, last);
        }
    }
}
