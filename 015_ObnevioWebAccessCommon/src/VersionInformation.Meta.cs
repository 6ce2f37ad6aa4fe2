using System;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class VersionInformation
    {
        /// <summary>A version of the repository API as the version history shows it, its time in the session's locale.</summary>
        public VersionInformation(DocumentVersion version, bool loadPages, ISessionLocale locale) : this()
        {
            VersionNumber = version.Version;
            CreatorName = version.Creator;
            CreateDate = locale.ToLocalTime(version.CreationTime);
            Comment = version.Comment;
            Labels = string.Join(", ", version.Labels);
            DocumentStatistics statistics = version.GetStatistics();
            // As for the older API: without the page counts both are 1.
            ImagePages = loadPages ? statistics.ImagePageCount : 1;
            TextPages = loadPages ? statistics.TextPageCount : 1;
            EdocExt = version.Extension;
            HasEDocFile = string.IsNullOrEmpty(version.Extension) ? 0 : 1;
        }
    }
}
