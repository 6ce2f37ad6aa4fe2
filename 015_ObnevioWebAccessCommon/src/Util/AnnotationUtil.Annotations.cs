using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class AnnotationUtil
    {
        /// <summary>The redaction reasons of a signed-in repository of the session (kept per repository).</summary>
        public static List<CachedRedactionReasons> GetAllRedactionReasons(string repositoryName, WebAccessSession session)
        {
            return CachedRedactionReasons.Of(ConnectionManager.GetRepositoryHelper(session, repositoryName));
        }
    }
}
