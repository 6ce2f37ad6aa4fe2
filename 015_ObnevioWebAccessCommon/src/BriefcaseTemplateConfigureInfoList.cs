using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The template matches a briefcase import waits on, with the token that resumes it.
    /// </summary>
    [Serializable]
    public class BriefcaseTemplateConfigureInfoList
    {
        public bool ignoreAll;
        public string resumeToken;
        public bool canCreateTemplate = true;
    }
}
