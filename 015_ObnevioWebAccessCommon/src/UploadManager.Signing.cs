using System.IO;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>The signatures of uploaded briefcases.</summary>
    public partial class UploadManager
    {
        /// <summary>
        /// The signatures of the briefcase uploaded under the token (none for an unsigned one),
        /// checked as they are read; kept while the file is unchanged (CleanupBriefcaseSignatures
        /// drops them with the upload).
        /// </summary>
        public static WABriefcaseSignature[] GetBriefcaseSignatures(Token token)
        {
            UploadedFile file = Get(token);
            System.DateTime changed = File.GetLastWriteTimeUtc(file.Path);
            object kept;
            if (s_briefcaseSignatures.TryGetValue(token, out kept) && ((WABriefcaseSignatureCollection)kept).timestamp == changed)
            {
                return ((WABriefcaseSignatureCollection)kept).signatures;
            }
            using (BriefcaseReader reader = new BriefcaseReader())
            {
                reader.Open(file.Path);
                WABriefcaseSignature[] signatures = reader.Signatures.Select(s => new WABriefcaseSignature(s)).ToArray();
                s_briefcaseSignatures[token] = new WABriefcaseSignatureCollection { timestamp = changed, signatures = signatures };
                return signatures;
            }
        }
    }
}
