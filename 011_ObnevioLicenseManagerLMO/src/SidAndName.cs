namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents a SID and name pair for a Windows account.
    /// </summary>
    public class SidAndName
    {
        /// <summary>
        /// Reads go straight to the service object, so the wrapper reflects any later change to
        /// that object.
        /// </summary>
        private LicenseManagerService.SidAndName m_sidAndName;

        /// <summary>
        /// Initializes a new instance of the <see cref="SidAndName" /> class.
        /// </summary>
        /// <param name="sidAndName"> The service type object. </param>
        internal SidAndName(LicenseManagerService.SidAndName sidAndName)
        {
            m_sidAndName = sidAndName;
        }

        /// <summary>
        /// The SID of the account.
        /// </summary>
        public string SID
        {
            get { return m_sidAndName.SID; }
        }

        /// <summary>
        /// The name of the account.
        /// </summary>
        public string Name
        {
            get { return m_sidAndName.Name; }
        }

        /// <summary>
        /// The provider namespace of the account.
        /// </summary>
        public string Namespace
        {
            get { return m_sidAndName.Namespace; }
        }
    }
}
