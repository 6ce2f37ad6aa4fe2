using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// The annotation service (/svc/AnnotationsService.ashx/&lt;Method&gt;): the annotation
    /// properties dialog's save; and the helpers the document viewer page (DocView) preloads with:
    /// the annotations of a document's pages, and the stamps the user can place.
    /// </summary>
    public class AnnotationsService : BaseWAIHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// The annotation properties dialog's save: the changes (property and value, as the viewer
        /// registers them) go to each annotation, paired by position with its page (comma lists of
        /// page ids and annotation ids), and each page's annotations are saved to the document;
        /// answers the annotation ids saved.
        /// </summary>
        [WAWebMethod]
        public string SaveAnnotationProperties(string repoName, int documentId, string pageIds, string annotationIds, Dictionary<string, object> changes)
        {
            return OnRepository(repoName, repo =>
            {
                string[] pages = pageIds.Split(','), annotations = annotationIds.Split(',');
                var documentPages = WASession.GetPages(repoName, documentId, 0);
                var pageNums = new HashSet<int>();
                for (int i = 0; i < pages.Length; i++)
                {
                    int pageNum = documentPages.get_ItemByPageID(pages[i]).PageNum;
                    foreach (KeyValuePair<string, object> change in changes)
                    {
                        AnnotationUtil.RegisterChildChange(WASession.OpenEntries, repoName, documentId, pageNum + "_" + annotations[i], change.Key, Convert.ToString(change.Value, CultureInfo.InvariantCulture));
                    }
                    pageNums.Add(pageNum);
                }
                foreach (int pageNum in pageNums)
                {
                    AnnotationUtil.SaveAnnotationChanges(repoName, documentId, pageNum, WASession);
                }
                return annotationIds;
            });
        }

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
