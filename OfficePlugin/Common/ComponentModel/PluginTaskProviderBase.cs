using System;
using System.Collections.Generic;
using System.Reflection;
using Obnevio.OfficePlugin.Base;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Connector;
using Obnevio.OfficePlugin.Resource.Properties;
using Obnevio.OfficePlugin.UI;

namespace Obnevio.OfficePlugin.Common.ComponentModel
{
    /// <summary>
    /// What the add-ins' task providers share: choosing a repository, keeping its signed-in
    /// connection for the documents saved there, and telling the user.
    /// </summary>
    public abstract class PluginTaskProviderBase : IDisposable
    {
        private readonly Dictionary<string, IOPConnector> connectors = new Dictionary<string, IOPConnector>();

        /// <summary>
        /// Lets the user choose where to save: the cloud account when one is set, else a
        /// repository (chosen without asking when the settings name one). Null when cancelled.
        /// </summary>
        protected IOPConnector SelectConnector()
        {
            IOPConnector connector;
            if (App.Instance.RequireCloudConfigured())
            {
                using (var dialog = new CloudURLDialog())
                {
                    if (dialog.ShowDialog(new SystemMethod.OPWindowOwner(SystemMethod.GetForegroundWindow())) != System.Windows.Forms.DialogResult.OK)
                        return null;
                    connector = dialog.Connector;
                }
            }
            else
            {
                using (var dialog = new RepositorySelectionDialog())
                {
                    if (!dialog.TryPassThroughSelection() && dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return null;
                    connector = dialog.Connector;
                }
            }
            return Keep(connector);
        }

        private IOPConnector Keep(IOPConnector connector)
        {
            var key = connector.RepositoryAdapter.GetWebServer() + "|" + connector.Name;
            lock (connectors)
            {
                IOPConnector kept;
                if (connectors.TryGetValue(key, out kept))
                {
                    connector.Dispose();
                    return kept;
                }
                connectors[key] = connector;
                return connector;
            }
        }

        /// <summary>
        /// The connection to the repository the document is in.
        /// </summary>
        protected IOPConnector GetConnector(DocIdentity docId)
        {
            lock (connectors)
            {
                IOPConnector connector;
                if (connectors.TryGetValue(docId.ServiceUrl + "|" + docId.Repository, out connector))
                    return connector;
            }
            throw new InvalidOperationException("The repository " + docId.Repository + " is not connected.");
        }

        public void ShowAbout(string info)
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            var text = string.Format(Resources.About_Format, version);
            if (!string.IsNullOrEmpty(info))
                text += Environment.NewLine + info;
            MessageBoxUtil.ShowMessage(text, Resources.About_Office_Integration);
        }

        public void OnObnevioErrorOccur(DocIdentity docId, Exception ex)
        {
            LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
        }

        public virtual void Dispose()
        {
            lock (connectors)
            {
                foreach (var connector in connectors.Values)
                    connector.Dispose();
                connectors.Clear();
            }
        }
    }
}
