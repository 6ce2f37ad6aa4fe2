namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Client-side representation of the result of a user import.
    /// </summary>
    public class UserImportResult
    {
        /// <summary>
        /// Every property reads through this wrapped service object, so a null result passed to the
        /// constructor only fails later, on the first property access.
        /// </summary>
        private LicenseManagerService.UserImportResult m_Result;

        /// <summary>
        /// For internal use only. Constructor.
        /// </summary>
        /// <param name="result">For internal use only.</param>
        internal UserImportResult(LicenseManagerService.UserImportResult result)
        {
            m_Result = result;
        }

        /// <summary>
        /// SID of the Microsoft account.
        /// </summary>
        public string SID
        {
            get { return m_Result.SID; }
        }

        /// <summary>
        /// Name of the Microsoft account.
        /// </summary>
        public string Name
        {
            get { return m_Result.Name; }
        }

        /// <summary>
        /// Error message of the Microsoft account.
        /// </summary>
        public string Error
        {
            get { return m_Result.Error; }
        }
    }
}
