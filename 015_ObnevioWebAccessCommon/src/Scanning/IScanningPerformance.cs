namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// This interface is implemented for notifying all the scanning events to record them in the performance log
    /// </summary>
    public interface IScanningPerformance
    {
        /// <summary>
        /// This method is called for notifying the scanning login
        /// </summary>
        void NotifyScanningLogin();

        /// <summary>
        /// This method is called for notifying the scanning logout
        /// </summary>
        void NotifyScanningLogout();

        /// <summary>
        /// This method is called for notifying the document created by the user.
        /// It will increment the document counter by 1.
        /// </summary>
        void NotifyDocumentCreated();

        /// <summary>
        /// This method is called for notifying each call which has been done 
        /// by the user with Obnevio Scanning.
        /// </summary>
        void NotifyScanningCall();

        /// <summary>
        /// This method is called for notifying the pages imported.
        /// </summary>
        /// <param name="pages">number of pages being imported every time</param>
        void NotifyPageImport(long pages);

        /// <summary>
        /// This method is called for notifying the pages have been imported
        /// </summary>
        /// <param name="pages">number of pages which just have been imported</param>
        void NotifyPageImportEnded(long pages);

        /// <summary>
        /// This method is called for notifying the scanning session has been timed out
        /// due to lack of activities.
        /// </summary>
        void NotifyScanSessionTimeout();
    }
}
