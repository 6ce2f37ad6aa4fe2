using System;
using System.IO;
using Obnevio.RepositoryAccess;
namespace Obnevio.WebAccess.Common
{
    [Serializable]
    internal class LocalDataStore : WADataStore
    {
        public LocalDataStore(string localPrefix)
        {
            this.localPrefix = localPrefix;
        }

        public override string GetSignedUploadUrl(Obnevio.WebAccess.Common.Util.Token token, string mimeType)
        {
            throw new NotSupportedException();
        }
        public override string BeginCloudUpload(Obnevio.WebAccess.Common.Util.Token fileToken, string mimeType)
        {
            throw new NotSupportedException();
        }
        public override void EndCloudUpload(Obnevio.WebAccess.Common.Util.Token fileToken, string uploadId, string[] partEtags)
        {
            throw new NotSupportedException();
        }
        public override string GetCloudUploadUrl(Obnevio.WebAccess.Common.Util.Token fileToken, string uploadId, int partNumber)
        {
            throw new NotSupportedException();
        }
        public override string GetLocalFile(IStoredContent entry)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "LocalDataStore.GetLocalFile {0}", entry.Token.ToString());
            //give it what it needs, the path of where it is
            return GetLocalPath(entry.Token);
        }

        /// <summary>
        /// Sets the contents of the entry to the contents stored at the
        /// specified location on the disk.
        /// </summary>
        /// <param name="entry">the entry to set the contents of</param>
        /// <param name="path">the location of the new contents of the
        /// given entry.</param> 
        /// <param name="keepOrig">whether or not to keep the original
        /// file at the specified path</param>
        public override void SetFileContents(IStoredContent entry,
            string path, bool keepOrig)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "LocalDataStore.SetFileContents {0}", entry.Token.ToString());
            String localPath = GetLocalPath(entry.Token);
            if (keepOrig)
            {
                // File.Copy and File.Move both throw if localPath already exists, so the same
                // token cannot be filled twice without abandoning it first.
                File.Copy(path, localPath);
            }
            else
            {
                File.Move(path, localPath);
            }
            // The path is registered with TempFileManager so it is tracked along with the other
            // temp files.
            TempFileManager.AddPath(localPath);
        }

        public override void SetFileContents(IStoredContent entry,
            byte[] data)
        {
            // Unlike the path overload, this does not call TempFileManager.AddPath, and it
            // overwrites any file already there.
            File.WriteAllBytes(GetLocalPath(entry.Token), data);
        }
        public override void AbandonData(Obnevio.WebAccess.Common.Util.Token t)
        {
            AbondonLocalData(t);

        }
    }
}
