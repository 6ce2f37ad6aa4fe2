using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Web;
using System.IO;
using Amazon.S3.Model;
using System.Net;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Returns depending on configurations for on-prem or cloud
    /// </summary>
    public class LogDataStore
    {
        /// <summary>
        /// Gets the LogDataStore
        /// </summary>
        public static ILogDataStore GetLogDataStore()
        {
            // On-prem storage unless UseCloudFileStorage reads as true, as for the other file stores.
            if (!StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["UseCloudFileStorage"], false))
            {
                return new OnPremLogDataStore();
            }

            return new CloudLogDataStore();
        }

        /// <summary>
        /// Gets the path of a log (in on premise shared temp drive) that's accessible by token
        /// </summary>
        public static string GetLogPathByToken(Token logToken)
        {
            // Cloud and on-prem stores share this local path, so a downloaded cloud log lands
            // where the on-prem store would keep it.
            return WAConfigHelper.GetTempDirectoryPath() + "\\Logs\\" + String.Format("{0}.log", logToken);
        }
    }

    /// <summary>
    ///  Handles logs in a on premise shared temp folder
    /// </summary>
    public class OnPremLogDataStore : ILogDataStore
    {
        /// <summary>
        /// Gets path of log attached to token from the temp directory, creating an empty log if none exists
        /// </summary>
        /// <returns>path of the log</returns>
        public string DownloadLog(Token logToken)
        {
            string locationInTemp = LogDataStore.GetLogPathByToken(logToken);
            if (!File.Exists(locationInTemp))
            {
                // Dispose closes the handle straight away, so the empty file can be opened again
                // by the caller.
                File.Create(locationInTemp).Dispose();
            }
            return locationInTemp;
        }

        /// <summary>
        /// Nothing to upload, the log already lives in the temp directory
        /// </summary>
        public void UploadLog(Token logToken, string logPath)
        {
            return;
        }
    }

    /// <summary>
    /// Handles logs in its own S3 bucket
    /// </summary>
    public class CloudLogDataStore : ILogDataStore
    {
        /// <summary>
        /// Gets path of log already saved in the cloud, else it returns an empty string
        /// </summary>
        public string DownloadLog(Token logToken)
        {
            // The S3 object is copied over any existing local file at this path.
            string pathToFile = LogDataStore.GetLogPathByToken(logToken);

            try
            {
                GetObjectRequest getObjectRequest = new GetObjectRequest
                {
                    BucketName = CloudDataStore.GetBucketName(),
                    Key = "Logs/" + logToken
                };

                using (Amazon.S3.AmazonS3Client s3Client = CloudDataStore.ConnectToS3())
                {
                    using (GetObjectResponse getObjectResponse = s3Client.GetObject(getObjectRequest))
                    {
                        using (FileStream writeStream = File.Create(pathToFile))
                        {
                            using (getObjectResponse.ResponseStream)
                            {
                                getObjectResponse.ResponseStream.CopyTo(writeStream);
                                return pathToFile;
                            }
                        }
                    }
                }
            }
            catch (Amazon.Runtime.AmazonServiceException e)
            {
                // A missing object returns an empty string rather than a path; other S3 errors
                // propagate.
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    return "";
                }
                throw;
            }
        }

        /// <summary>
        /// Uploads the log to the S3 bucket
        /// </summary>
        public void UploadLog(Token logToken, string logPath)
        {
            // The logPath argument is ignored; the file at the token's temp path is what gets
            // uploaded.
            string localTempLogPath = LogDataStore.GetLogPathByToken(logToken);

            using (Amazon.S3.AmazonS3Client s3Client = CloudDataStore.ConnectToS3())
            {
                PutObjectRequest requestPutObject = new PutObjectRequest()
                {
                    BucketName = CloudDataStore.GetBucketName(),
                    Key = "Logs/" + logToken,
                    FilePath = localTempLogPath,
                    ContentType = "text/plain"
                };

                s3Client.PutObject(requestPutObject);
            }
        }
    }

}
