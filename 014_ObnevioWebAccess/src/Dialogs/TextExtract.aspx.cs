/*
 * Prepares the text extraction dialog. After base.OnLoad it stores the query string's repository
 * name, sets the title key and keeps the master page header visible.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Dialogs
{
    public class TextExtract : AngularDialog
    {
        /// <summary>
        /// Backing field for RepositoryName; null when the request has no "r".
        /// </summary>
        private string m_repositoryName;
        public string RepositoryName
        {
            get
            {
                return m_repositoryName;
            }
            set
            {
                m_repositoryName = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                RepositoryName = Request.QueryString["r"];

                Master.TitleKey = "TEXT_EXTRACT_TITLE";
                Master.HideHeader = false;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
