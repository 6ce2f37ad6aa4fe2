/*
 * Declares the settings that DynamoDB client creation and table setup read: endpoint, region,
 * credentials and initial capacity.
 */
namespace Web.Util.Cloud.AWS
{
    public interface DynamoDBConfigOptions
    {
        string AccessKey { get; set; }

        string SecretKey { get; set; }

        string ProfileName { get; set; }

        string ProfilesLocation { get; set; }

        string RegionName { get; set; }

        string ServiceURL { get; set; }

        string Application { get; set; }

        int InitialReadUnits { get; set; }

        int InitialWriteUnits { get; set; }

        bool CreateIfNotExist { get; set; }

        /// <summary>
        /// When non-empty, this overrides region and credentials in Dynamo.GetDynamoClient.
        /// </summary>
        string LocalUrl { get; set; }
    }
}
