using System;
using System.Web.UI;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a simple dialog that only displays progress information
    /// </summary>
    public class ImportBriefcaseProgress : AngularDialog
    {
        private string m_repositoryName;

        #region Public Properties

        public string RepositoryName
        {
            get { return m_repositoryName; }
            set { m_repositoryName = value; }
        }


        #endregion

        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Base load runs before the header is hidden.
                base.OnLoad(e);

                // This progress dialog shows no title header.
                Master.HideHeader = true;                
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);
                throw;
            }
        }
        #endregion

        #region Private Properties
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
        #endregion
    }
}
