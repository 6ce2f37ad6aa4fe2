using System.Collections.Generic;
using System.Linq;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// The annotation helpers the document viewer page (DocView) preloads with: the annotations of
    /// a document's pages, and the stamps the user can place.
    /// </summary>
    public class AnnotationsService
    {
        /// <summary>
        /// The annotations of the document's (or version's) pages, each with its page number; of
        /// the pages numbered in pageNums, or of every page when pageNums is null.
        /// </summary>
        public static AnnotationInfo[] LoadAnnotationsWrapper(WARepository repo, IDocumentContents doc, int[] pageNums, DocumentPageCache pages)
        {
            var annotations = new List<AnnotationInfo>();
            foreach (PageInfo page in doc.GetPageInfos())
            {
                if (pageNums != null && !pageNums.Contains(page.PageNumber))
                    continue;
                foreach (AnnotationBase annotation in page.GetAnnotations().OfType<AnnotationBase>())
                {
                    annotations.Add(new AnnotationInfo { ID = annotation.Id, PageNum = page.PageNumber, Type = (int)annotation.AnnotationType, Comment = annotation.Comment });
                }
            }
            return annotations.ToArray();
        }

        /// <summary>The repository's public stamps: id, name and isPublic of each.</summary>
        public static object GetStampListingHelper(WARepository repo, string repoName)
        {
            return Stamp.EnumPublicStamps(repo.Session)
                .Select(s => new Dictionary<string, object> { { "id", s.Id }, { "name", s.Name }, { "isPublic", s.IsPublic } })
                .ToArray();
        }
    }
}
