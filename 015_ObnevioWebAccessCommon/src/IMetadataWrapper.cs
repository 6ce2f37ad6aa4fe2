/*
 * Contract for summarizing a document's metadata. Boolean flags pick which parts are processed:
 * fields, tags, links, linked groups, version control and digital signatures, with an option to
 * show only the latest signatures. The web server utility and the session are passed in.
 */
using System.Web;
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common
{
	public interface IMetadataWrapper 
	{
		PartialMetadataInfo SummarizeMetadata(bool processFields,
            bool processTags,
            bool processLinks,
            bool processLinkedGroups,
            bool processVersionControl,
            bool processDigitalSignatures,
            bool showLatestSigsOnly,
            HttpServerUtility server,
            System.Web.SessionState.HttpSessionState session);

        /// <summary>
        /// Takes exactly the same parameters as SummarizeMetadata, so a caller can switch between
        /// the two without changing its arguments.
        /// </summary>
        PartialMetadataInfo SummarizeMetadataWithNoCheck(bool processFields,
            bool processTags,
            bool processLinks,
            bool processLinkedGroups,
            bool processVersionControl,
            bool processDigitalSignatures,
            bool showLatestSigsOnly,
            HttpServerUtility server,
            HttpSessionState session);
	}
}
