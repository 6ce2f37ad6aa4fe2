using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A redaction reason of a repository (its id and text) as the annotation dialogs list it. The
    /// repository's reasons are read once and kept per repository, until they are changed.
    /// </summary>
    [Serializable]
    public class CachedRedactionReasons : WebAnnotationReason
    {
        private static readonly ConcurrentDictionary<string, List<CachedRedactionReasons>> s_reasons =
            new ConcurrentDictionary<string, List<CachedRedactionReasons>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The reasons of the signed-in repository, read from it the first time.</summary>
        public static List<CachedRedactionReasons> Of(WARepository repo)
        {
            return s_reasons.GetOrAdd(repo.Name, unused => RepositoryAccess.Annotation.GetAnnotationReasons(repo.Session)
                .Select(reason => new CachedRedactionReasons { ID = reason.Id, Text = reason.Text }).ToList());
        }

        /// <summary>Forgets the reasons kept for the repository, after they were changed.</summary>
        public static void Clear(string repositoryName)
        {
            List<CachedRedactionReasons> unused;
            s_reasons.TryRemove(repositoryName, out unused);
        }
    }
}
