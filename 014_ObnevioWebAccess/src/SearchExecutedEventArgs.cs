using System;

namespace Obnevio.WebAccess
{
    /// <summary> Custom event args to hold search info </summary>   
    public class SearchExecutedEventArgs: EventArgs
    {
        /// <summary> Convenience name of repository </summary>
        public readonly string RepositoryName;
        /// <summary> The search ID associated with the search </summary>
        public readonly string SearchId;
        /// <summary> The search ID of the previous search </summary>
        public readonly string PrevSearchId;
        /// <summary> Constructor with no previous search ID </summary>
        /// <param name="reposName"> The repository name </param>
        /// <param name="searchId"> The new search identifier </param>
        public SearchExecutedEventArgs(string reposName, string searchId)
        {
            // PrevSearchId stays null with this constructor.
            RepositoryName = reposName;
            SearchId = searchId;
        }
        /// <summary> Constructor with old search ID </summary>
        /// <param name="reposName"> The repository name </param>
        /// <param name="searchId"> The new search identifier </param>
        /// <param name="prevSearchId"> The old search identifier </param>
        public SearchExecutedEventArgs(string reposName, string searchId, string prevSearchId)
        {
            RepositoryName = reposName;
            SearchId = searchId;
            PrevSearchId = prevSearchId;
        }
    }
}
