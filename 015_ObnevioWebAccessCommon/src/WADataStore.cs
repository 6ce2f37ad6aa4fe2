using System.Configuration;
using System.IO;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    [System.Serializable]
    public abstract class WADataStore
    {
        protected string localPrefix;
        /// <summary>
        /// Returns a data store object corresponding to which type
        /// of storage mode is fitting for the local server.
        /// </summary>
        /// <param name="localPrefix">the storage prefix indicating the session Id</param>
        /// <param name="storagePrefix">the cloud storage prefix if we're on the cloud</param>
        public static WADataStore GetDataStore(string localPrefix, string storagePrefix)
        {
            // Local storage is the default. It is used when the setting is missing or cannot be
            // read as a bool.
            if (!StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["UseCloudFileStorage"], false))
            {
                return new LocalDataStore(localPrefix);
            }
            else
            {
                return new CloudDataStore(localPrefix, storagePrefix);
            }
        }

        /// <summary>
        /// Sets the contents of the entry to the contents stored at the
        /// specified location on the disk.  This file will be deleted
        /// after setting this entry's contents
        /// </summary>
        /// <param name="entry">the entry to set the contents of</param>
        /// <param name="path">the location of the new contents of the
        /// given entry.</param> 
        public void SetFileContents(IStoredContent entry, string path)
        {
            SetFileContents(entry, path, false);
        }

        /// <summary>
        /// A delete failure is only logged, so abandoning data never throws to the caller.
        /// </summary>
        protected void AbondonLocalData(Obnevio.WebAccess.Common.Util.Token t)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "AbondonLocalData {0}", t.ToString());
            string p = GetLocalPath(t);
            try
            {
                File.Delete(p);
                TempFileManager.RemovePath(p);
            }
            catch (System.Exception e)
            {
                Logger.LogInformationalException(e);
                // do nothing
            }
        }
        /// <summary>
        /// This is per instance, so the directory check runs only once. A directory deleted
        /// afterwards is not created again.
        /// </summary>
        private bool checkedPathExistance = false;
        protected string GetLocalPath(Obnevio.WebAccess.Common.Util.Token t)
        {
            // Example: a temp directory C:\Temp, a localPrefix of abc and token T give
            // C:\Temp\abc\T.tmp. The same token always maps to the same file.
            string prefix = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), localPrefix);
            if (!checkedPathExistance && !Directory.Exists(prefix))
            {
                // create the directory
                Directory.CreateDirectory(prefix);
            }
            checkedPathExistance = true;
            return Path.Combine(prefix, t.ToString() + ".tmp");
        }
        public void PingLocalPath(Obnevio.WebAccess.Common.Util.Token t)
        {
            // The -1 is passed through to TempFileManager.PingPath as it is.
            TempFileManager.PingPath(GetLocalPath(t), -1);
        }

        public abstract string GetSignedUploadUrl(Obnevio.WebAccess.Common.Util.Token token, string mimeType);
        public abstract string BeginCloudUpload(Obnevio.WebAccess.Common.Util.Token fileToken, string mimeType);
        public abstract void EndCloudUpload(Obnevio.WebAccess.Common.Util.Token fileToken, string uploadId, string[] partEtags);
        public abstract string GetCloudUploadUrl(Obnevio.WebAccess.Common.Util.Token fileToken, string uploadId, int partNumber);
        /// <summary>
        /// Returns the real path of the local file.
        /// </summary>
        /// <param name="entry">the entry with the local file</param>
        public abstract string GetLocalFile(IStoredContent entry);

        /// <summary>
        /// Sets the contents of the entry to the contents stored at the
        /// specified location on the disk.
        /// </summary>
        /// <param name="entry">the entry to set the contents of</param>
        /// <param name="path">the location of the new contents of the
        /// given entry.</param> 
        /// <param name="keepOriginal">whether or not to keep the original
        /// file at the specified path</param>
        public abstract void SetFileContents(IStoredContent entry,
            string path, bool keepOriginal);

        /// <summary>
        /// Sets the contents of the stored file as the given byte array.
        /// </summary>
        /// <param name="entry">the stored file with a token</param>
        /// <param name="data">the data to insert</param>
        public abstract void SetFileContents(IStoredContent entry, byte[] data);

        public abstract void AbandonData(Obnevio.WebAccess.Common.Util.Token t);
        
    }
}
