/*
 * Builds a DynamoDB client from configuration options, choosing between a local endpoint, explicit
 * keys, a named stored profile, or the SDK's own credential lookup. GetDynamoClient is the only
 * public entry; it calls GetCredentials, which hands off to the basic-key or profile helpers, and
 * the first option set in that order wins.
 */
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Amazon.Runtime.CredentialManagement;
using Amazon.Util;

namespace Web.Util.Cloud.AWS
{
    public class Dynamo
    {

        /// <summary>
        /// Gets the DynamoDB client based on config options.
        /// </summary>
        public static IAmazonDynamoDB GetDynamoClient(DynamoDBConfigOptions config)
        {
            // A region is set only when RegionName is given; otherwise the config keeps the SDK's
            // default endpoint selection.
            AmazonDynamoDBConfig ddbConfig = new AmazonDynamoDBConfig();
            // A non-empty LocalUrl takes precedence over every other option: region, keys and
            // profile are ignored, and the client is built with fixed literal credentials pointed
            // at that URL.
            if (!string.IsNullOrEmpty(config.LocalUrl))
            {
                ddbConfig.ServiceURL = config.LocalUrl;
                return new AmazonDynamoDBClient("asdf", "ghjk", ddbConfig);
            }
            if (!string.IsNullOrEmpty(config.RegionName))
            {
                ddbConfig.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(config.RegionName);
            }
            // Credentials are null when neither AccessKey nor ProfileName is set, or when the
            // profile lookup finds nothing; the client is then built without credentials and the
            // SDK resolves them itself.
            AWSCredentials credentials = GetCredentials(config);
            return credentials != null
                ? new AmazonDynamoDBClient(credentials, ddbConfig)
                : new AmazonDynamoDBClient(ddbConfig);
        }

        /// <summary>
        /// Gets the AWS credentials based on config options.
        /// </summary>
        private static AWSCredentials GetCredentials(DynamoDBConfigOptions config)
        {
            AWSCredentials credentials = null;
            // An access key beats a profile name, so if both are set the profile is ignored;
            // SecretKey is passed on as it is, even when empty.
            if (!string.IsNullOrEmpty(config.AccessKey))
            {
                credentials = GetBasicCredentials(config.AccessKey, config.SecretKey);
            }
            else if (!string.IsNullOrEmpty(config.ProfileName))
            {
                if (string.IsNullOrEmpty(config.ProfilesLocation))
                {
                    credentials = GetStoredProfileCredentials(config.ProfileName);
                }
                else
                {
                    credentials = GetStoredProfileCredentials(config.ProfileName, config.ProfilesLocation);
                }
            }
            return credentials;
        }

        /// <summary>
        /// Gets basic AWS credentials.
        /// </summary>
        private static AWSCredentials GetBasicCredentials(string accessKey, string secretKey)
        {
            return new BasicAWSCredentials(accessKey, secretKey);
        }

        /// <summary>
        /// Gets stored profile credentials with default profile location.
        /// </summary>
        private static AWSCredentials GetStoredProfileCredentials(string profileName)
        {
            // Passing null as the location makes CredentialProfileStoreChain search its default
            // locations.
            return GetStoredProfileCredentials(profileName, null);
        }

        /// <summary>
        /// Gets stored profile credentials with specified profile location.
        /// </summary>
        private static AWSCredentials GetStoredProfileCredentials(string profileName, string profilesLocation)
        {
            AWSCredentials credentials;
            // The result of the Try call is discarded, so a missing profile gives null credentials
            // rather than an exception.
            new CredentialProfileStoreChain(profilesLocation).TryGetAWSCredentials(profileName, out credentials);
            return credentials;
        }
    }
}
