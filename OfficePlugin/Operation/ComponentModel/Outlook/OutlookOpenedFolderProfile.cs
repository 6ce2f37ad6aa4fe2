using System;
using System.Collections.Generic;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Connector;

namespace Obnevio.OfficePlugin.Operation.ComponentModel.Outlook
{
    /// <summary>
    /// The repository folder open in the companion client (the web client at WAUrl, or the rich
    /// client), where "Save to Open Folder" saves. Setting a value that differs marks it changed.
    /// </summary>
    public sealed class OutlookOpenedFolderProfile : ICloneable
    {
        private static OutlookOpenedFolderProfile current = new OutlookOpenedFolderProfile();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static OutlookOpenedFolderProfile Current
        {
            get { return current; }
            set { current = value; }
        }

        public bool IsChanged { get; private set; }

        private T Get<T>(string name)
        {
            object value;
            return values.TryGetValue(name, out value) ? (T)value : default(T);
        }

        private void Set<T>(string name, T value)
        {
            if (!Equals(Get<T>(name), value))
                IsChanged = true;
            values[name] = value;
        }

        public string WAUrl { get { return Get<string>("WAUrl"); } set { Set("WAUrl", value); } }
        public string FolderTitle { get { return Get<string>("FolderTitle"); } set { Set("FolderTitle", value); } }
        public string FolderPath { get { return Get<string>("FolderPath"); } set { Set("FolderPath", value); } }
        public int FolderId { get { return Get<int>("FolderId"); } set { Set("FolderId", value); } }
        public string Repository { get { return Get<string>("Repository"); } set { Set("Repository", value); } }
        public string SharingKey { get { return Get<string>("SharingKey"); } set { Set("SharingKey", value); } }
        public int ClientProcessId { get { return Get<int>("ClientProcessId"); } set { Set("ClientProcessId", value); } }

        /// <summary>A folder is open in the web client.</summary>
        public bool IsAvailable()
        {
            return !string.IsNullOrEmpty(WAUrl) && FolderId > 0;
        }

        /// <summary>
        /// A connection to the web client's repository, sharing its session; null when no web
        /// client has a folder open.
        /// </summary>
        public IOPConnector CreateConnector()
        {
            if (!IsAvailable())
                return null;
            var connector = new OPWebServiceConnector(WAUrl.TrimEnd('/') + "/App_Services/OfficeIntegrationService.asmx", Repository);
            connector.Connect(SharingKey, OPSettings.UserName);
            return connector;
        }

        public void ResetClientProfile()
        {
            ClientProcessId = 0;
        }

        public void ResetWAProfile()
        {
            WAUrl = string.Empty;
            FolderPath = string.Empty;
            SharingKey = string.Empty;
        }

        public void ResetAllProfile()
        {
            ResetClientProfile();
            ResetWAProfile();
            FolderId = 0;
            FolderTitle = string.Empty;
            Repository = string.Empty;
        }

        public void ResetChangeStatus()
        {
            IsChanged = false;
        }

        public object Clone()
        {
            var copy = new OutlookOpenedFolderProfile();
            foreach (var pair in values)
                copy.values[pair.Key] = pair.Value;
            return copy;
        }
    }
}
