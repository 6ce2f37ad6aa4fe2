using Obnevio.OfficePlugin.Resource;
using Microsoft.Office.Core;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// Entry Point for Excel 2007 Obnevio plugin
    /// </summary>
    public sealed class ExcelSaveToObnevio : LfIntegrationBase
    {
        /// <summary>
        /// Handle document creation/open/quit event
        /// </summary>
        private Excel2007DocumentSaver _docSaver;

        /// <summary>
        /// Stores the ribbon objects this add-in manages.
        /// </summary>
        private LfIntegrationRibbonWrapper _ribbonWrapper;

        /// <summary>
        /// Invalidate ribbon UI trigger on save to destination change.
        /// </summary>
        private IRibbonUI _ribbonUI;

        /// <summary>
        /// Update ribbon control state.
        /// </summary>
        private void UpdateRibbonUI()
        {
            // Stays null until ObnevioRibbon_Load has run, or if the ribbon object is not an
            // IRibbonUI, so changes raised before then refresh nothing.
            if (_ribbonUI != null)
            {
                _ribbonUI.Invalidate();
            }
        }

        #region LfIntergaionBase Overrides

        protected override string ApplicationCaption { get { return "Excel"; } }

        protected override string ApplicationVersion { get { return "2007"; } }

        protected override bool PreConditionCheck()
        {
            return OfficeUtil.IsOffice2007();
        }

        protected override void Startup(object application)
        {
            // The "as" cast passes null instead of throwing when the host object is not an Excel
            // Application.
            _docSaver = new Excel2007DocumentSaver(application as Microsoft.Office.Interop.Excel.Application);
            // Subscribed before RegisterEventHandlers so that no destination change raised once
            // the handlers are active goes unnoticed.
            _docSaver.SaveDestinationChanged += (e, o) =>
            {
                UpdateRibbonUI();
            };
            _docSaver.RegisterEventHandlers();
        }

        protected override void StartupComplete()
        {
            // Refreshes once startup has finished so that controls reflect the saver's state from
            // the start.
            UpdateRibbonUI();
        }

        /// <summary>
        /// Shutdown the session.
        /// </summary>
        protected override void Shutdown() { }

        /// <summary>
        /// Perform cleaning up
        /// </summary>
        protected override void ShutdownComplete()
        {
            // Skips cleanup when Startup never ran; clearing the field makes a second call do
            // nothing.
            if (_docSaver != null)
            {
                // Handlers are detached before Dispose so that no event reaches a disposed saver.
                _docSaver.UnregisterEventHandlers();
                _docSaver.Dispose();
                _docSaver = null;
            }
        }

        /// <summary>
        /// Get the document saver
        /// </summary>
        protected override ILfDocumentSaver GetSaverProxy()
        {
            // Null before Startup and after ShutdownComplete.
            return _docSaver;
        }

        #endregion LfIntergaionBase Overrides

        #region IRibbonExtensibility Members

        /// <summary>
        /// Ribbon ui Load event handler. 
        /// </summary>
        public override void ObnevioRibbon_Load(object ribbonUI)
        {
            _ribbonUI = ribbonUI as IRibbonUI;
        }

        /// <summary>
        /// Retrieves the XML markup for the Obnevio ribbon.
        /// </summary>
        public override string GetCustomUI(string RibbonID)
        {
            // Empty markup means no custom ribbon is shown when the add-in did not start with a
            // user interface.
            if (!StartedInUI)
            {
                return string.Empty;
            }

            return ExcelOperationBaseEx.GetCustomUI();
        }

        /// <summary>
        /// Get ribbons.
        /// </summary>
        public override ILfIntegrationRibbon GetRibbons()
        {
            // Created once, and only after Startup has made a saver; until then null is returned.
            if (_ribbonWrapper == null && _docSaver != null)
            {
                _ribbonWrapper = new LfIntegrationRibbonWrapper(_docSaver);
            }
            return _ribbonWrapper;
        }

        #endregion IRibbonExtensibility Members
    }
}
