using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>Uploaded files that make one document together (scanned pages), by group and place.</summary>
    public partial class UploadManager
    {
        private sealed class GroupPlace
        {
            public string GroupID;
            public int Rank;
        }

        private static readonly ConcurrentDictionary<Token, GroupPlace> s_groups = new ConcurrentDictionary<Token, GroupPlace>();

        /// <summary>Keeps the data as an uploaded file of the session, the page at the rank of the group's document.</summary>
        public static Token Put(Stream data, string fileName, string sessionId, string contentType, string multiPageGroupID, int multiPageGroupRank)
        {
            Token token = Put(data, fileName, sessionId, contentType);
            if (!string.IsNullOrEmpty(multiPageGroupID))
            {
                s_groups[token] = new GroupPlace { GroupID = multiPageGroupID, Rank = multiPageGroupRank };
            }
            return token;
        }

        /// <summary>The group the upload is a page of; null for a file on its own.</summary>
        public static string GetMultiPageGroupIDFromToken(Token token)
        {
            GroupPlace place;
            return token != null && s_files.ContainsKey(token) && s_groups.TryGetValue(token, out place) ? place.GroupID : null;
        }

        /// <summary>The uploads of the group that are still kept, in the order of their rank.</summary>
        public static Token[] GetFileTokensInGroup(string multiPageGroupID)
        {
            return s_groups.Where(g => g.Value.GroupID == multiPageGroupID && s_files.ContainsKey(g.Key))
                .OrderBy(g => g.Value.Rank).Select(g => g.Key).ToArray();
        }
    }
}
