namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Wrapper class for the trustee json object returned to the client when searching through the
    /// trustee list in the entry set permissions dialog.
    /// </summary>
    public class TrusteeListCallbackRet
    {
        public int start;
        public int total;
        public int count;
        public int searchId;
        public TrusteeListItem [] trusteeListItems;
    }
}
