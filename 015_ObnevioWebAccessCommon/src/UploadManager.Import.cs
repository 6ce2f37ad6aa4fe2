using System.Linq;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>Uploaded files that make one document together (scanned pages kept in their group).</summary>
    public partial class UploadManager
    {
        /// <summary>The group the upload is a page of; null for a file on its own.</summary>
        public static string GetMultiPageGroupIDFromToken(Token token)
        {
            System.Collections.Generic.KeyValuePair<string, int> place;
            return token != null && s_files.ContainsKey(token) && s_pageGroups.TryGetValue(token, out place) ? place.Key : null;
        }

        /// <summary>The uploads of the group that are still kept, in the order of their place.</summary>
        public static Token[] GetFileTokensInGroup(string multiPageGroupID)
        {
            return s_pageGroups.Where(g => g.Value.Key == multiPageGroupID && s_files.ContainsKey(g.Key))
                .OrderBy(g => g.Value.Value).Select(g => g.Key).ToArray();
        }
    }
}
