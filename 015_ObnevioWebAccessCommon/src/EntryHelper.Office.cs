using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>Lets go of the lock the entry object holds for the session (a document's; other entries hold none).</summary>
        public static void UnlockEntryHelper(EntryInfo entry)
        {
            DocumentInfo document = entry as DocumentInfo;
            if (document != null)
            {
                document.ForgetLock();
            }
        }
    }
}
