using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using Amazon.S3;
using Amazon.S3.Model;
using static Obnevio.WebAccess.Common.Imaging.BitmapCache;

namespace Obnevio.WebAccess.Common.Imaging
{
    /// <summary>
    /// The second level of the bitmap cache in the cloud: bitmaps kept as objects of the web app's
    /// S3 bucket (appSettings "S3Bucket", in "AWSRegion"; objects "bitmapcache/…"), so every web
    /// server can reuse what another one rendered.
    /// </summary>
    internal class CloudBitmapCache : ISecondaryCache
    {
        /// <summary>A cloud cache when the web app keeps its files in the cloud ("UseCloudFileStorage"), else null.</summary>
        public static ISecondaryCache FromAppSettings()
        {
            if (!StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["UseCloudFileStorage"], false))
            {
                return null;
            }
            return new CloudBitmapCache();
        }

        private static string Bucket
        {
            get { return ConfigurationManager.AppSettings["S3Bucket"]; }
        }

        private static AmazonS3Client Connect()
        {
            return new AmazonS3Client(Amazon.RegionEndpoint.GetBySystemName(ConfigurationManager.AppSettings["AWSRegion"]));
        }

        private static string ObjectKey(CacheKey key)
        {
            return string.Format("bitmapcache/{0}/{1}/{2}/{3}/{4}", Uri.EscapeDataString(key.ReposName), key.PageGuid, key.Version, key.Scale, key.Rotation);
        }

        public async Task<CacheEntry> GetOrAdd(WARepository repo, CacheKey key, Func<CacheKey, Task<CacheEntry>> factory)
        {
            using (AmazonS3Client client = Connect())
            {
                string objectKey = ObjectKey(key);
                try
                {
                    using (GetObjectResponse response = await client.GetObjectAsync(Bucket, objectKey))
                    {
                        string file = Path.Combine(WAConfigHelper.GetCacheDirectoryPath(), Guid.NewGuid().ToString("N") + ".img");
                        using (FileStream output = File.Create(file))
                        {
                            await response.ResponseStream.CopyToAsync(output);
                        }
                        return new CacheEntry(key, file);
                    }
                }
                catch (AmazonS3Exception ex) when (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                }
                CacheEntry entry = await factory(key);
                await client.PutObjectAsync(new PutObjectRequest { BucketName = Bucket, Key = objectKey, FilePath = entry.FileName });
                return entry;
            }
        }

        public bool Remove(CacheKey key)
        {
            using (AmazonS3Client client = Connect())
            {
                client.DeleteObjectAsync(Bucket, ObjectKey(key)).GetAwaiter().GetResult();
                return true;
            }
        }
    }
}
