using System;
using Extensibility;
using Microsoft.Office.Core;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// The COM add-in that Office loads (IDTExtensibility2) and asks for its ribbon
    /// (IRibbonExtensibility). The ribbon markup names the public callbacks below, which hand each
    /// control on to the add-in's ribbon wrapper. Nothing thrown here reaches the host: it is logged.
    /// </summary>
    public abstract class LfIntegrationBase : IDTExtensibility2, IRibbonExtensibility
    {
        private bool started;

        protected abstract string ApplicationCaption { get; }

        protected abstract string ApplicationVersion { get; }

        /// <summary>
        /// True when Office loaded the add-in with its user interface (at or after start-up), false
        /// when it was loaded from the command line or by an automation client.
        /// </summary>
        protected bool StartedInUI { get; private set; }

        protected abstract bool PreConditionCheck();

        protected abstract void Startup(object application);

        protected abstract void StartupComplete();

        protected abstract void Shutdown();

        protected virtual void ShutdownComplete()
        {
        }

        protected abstract ILfDocumentSaver GetSaverProxy();

        public abstract void ObnevioRibbon_Load(object ribbonUI);

        public abstract string GetCustomUI(string RibbonID);

        public abstract ILfIntegrationRibbon GetRibbons();

        #region IDTExtensibility2

        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            StartedInUI = ConnectMode == ext_ConnectMode.ext_cm_Startup || ConnectMode == ext_ConnectMode.ext_cm_AfterStartup;
            App.Instance.StartedInUI = StartedInUI;
            try
            {
                if (!PreConditionCheck())
                {
                    EventLogger.LogWarning(string.Format("{0} {1} is not installed; the add-in stays idle.", ApplicationCaption, ApplicationVersion));
                    return;
                }
                Startup(Application);
                started = true;
                EventLogger.LogInformation("The add-in for {0} {1} started.", ApplicationCaption, ApplicationVersion);
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        public void OnStartupComplete(ref Array custom)
        {
            if (!started)
                return;
            try
            {
                StartupComplete();
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        public void OnBeginShutdown(ref Array custom)
        {
            if (!started)
                return;
            try
            {
                Shutdown();
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
            if (!started)
                return;
            started = false;
            try
            {
                ShutdownComplete();
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        #endregion

        #region Ribbon callbacks

        public string GetContent(object control)
        {
            var ribbon = GetRibbons();
            return ribbon != null ? ribbon.GetContent(control) : string.Empty;
        }

        public string GetDescription(object control)
        {
            var ribbon = GetRibbons();
            return ribbon != null ? ribbon.GetDescription(control) : string.Empty;
        }

        public bool GetEnabled(object control)
        {
            var ribbon = GetRibbons();
            return ribbon != null && ribbon.GetEnabled(control);
        }

        public string GetLabel(object control)
        {
            var ribbon = GetRibbons();
            return ribbon != null ? ribbon.GetLabel(control) : string.Empty;
        }

        public object GetImage(object control)
        {
            var ribbon = GetRibbons();
            return ribbon != null ? ribbon.GetImage(control) : null;
        }

        public string GetSupertip(object control)
        {
            var ribbon = GetRibbons();
            return ribbon != null ? ribbon.GetSupertip(control) : string.Empty;
        }

        public bool GetVisible(object control)
        {
            var ribbon = GetRibbons();
            return ribbon != null && ribbon.GetVisible(control);
        }

        public void Action(object control)
        {
            var ribbon = GetRibbons();
            if (ribbon != null)
                ribbon.Action(control);
        }

        #endregion
    }
}
