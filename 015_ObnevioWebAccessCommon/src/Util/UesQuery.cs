/*
 * Fetches one customer's usage limits for one feature from a configured HTTP service and returns
 * them as typed records. GetAssets builds the URL from the UESHost app setting, reads the whole
 * response body into memory, decodes it as UTF-8 JSON and keeps only records matching the account
 * exactly and the feature name ignoring case. Any exception is logged and turned into an empty
 * result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common.Util
{
    public class UesQuery
    {
        private static readonly int CHUNK_SIZE = 64 * 1024;

        /// <summary>
        /// Shape of one element of the JSON array; JavaScriptSerializer fills these public fields
        /// by matching property names.
        /// </summary>
        public class CustomerAsset
        {
            public string AccountId;
            public string FeatureName;
            public Int64 Limit;
            public string RenewalPeriod;
            public DateTime PeriodStart;
            public DateTime PeriodEnd;
            public bool Enforced;
            public double PercentageUsed;
            public int LastKnownMilestone;
            public string LastMilestoneEndDate;
        }

        public static IEnumerable<CustomerAsset> GetAssets(string accountId, string assetName)
        {
            try
            {
                var uesHost = ConfigurationManager.AppSettings["UESHost"];
                var request = WebRequest.Create($"http://{uesHost}:8080/api/v1/limits/feature/{assetName}/account/{accountId}");
                // Timeout is in milliseconds; exceeding it throws a WebException, which the catch
                // below logs.
                request.Timeout = 500; // wait at most 500 ms
                var response = (HttpWebResponse)request.GetResponse();

                string responseData = null;
                using (var responseStream = response.GetResponseStream())
                using (var ms = new MemoryStream())
                {
                    byte[] data = new byte[UesQuery.CHUNK_SIZE];
                    int bytesRead = -1;

                    // Read returns 0 only at end of stream, so the loop copies every chunk; the
                    // final zero-length write adds nothing.
                    while (bytesRead != 0)
                    {
                        bytesRead = responseStream.Read(data, 0, UesQuery.CHUNK_SIZE);
                        ms.Write(data, 0, bytesRead);
                    }

                    responseData = Encoding.UTF8.GetString(ms.ToArray());
                }

                if (!string.IsNullOrEmpty(responseData))
                {
                    var parser = new JavaScriptSerializer();
                    var customerAssetArray = parser.Deserialize<CustomerAsset[]>(responseData);
                    Logger.LogMessage(Logger.LogLevel.Debug, $"GetAssets: got {customerAssetArray.Count()} assets for customer {accountId}");
                    // Where is lazy, so this filter runs only when the caller enumerates the
                    // result.
                    return customerAssetArray.Where(ca => ca.AccountId == accountId && ca.FeatureName.ToLowerInvariant() == assetName.ToLowerInvariant());
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }

            // Reached for an empty body or after any caught failure.
            return new List<CustomerAsset>();
        }
    }
}
