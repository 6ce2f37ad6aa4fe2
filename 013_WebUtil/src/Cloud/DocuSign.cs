/*
 * Static entry points for saving and loading signing-service credentials and settings per
 * repository and account, each delegating to a DocuSignDynamo built for the given table name.
 * Every operation has an overload without a table name that passes null. The configure methods
 * route through the omit and restore pair on WebDocuSignConfigure. Callers get back copies with
 * sensitive values hidden, and incoming copies get those values back from storage before they are
 * written.
 */
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.DynamoDBv2.DocumentModel;
using Web.Util.Cloud.AWS;

namespace Web.Util.Cloud
{
    public class DocuSign
    {
        //StoreCredentials Storing API Credentials
        public static void StoreCredentials(IAmazonDynamoDB ddbclient, DocuSignCredentials credentials, string repositoryId, string accountId)
        {
            StoreCredentials(ddbclient, null, credentials, repositoryId, accountId);
        }
        public static void StoreCredentials(IAmazonDynamoDB ddbclient, string tableName, DocuSignCredentials credentials, string repositoryId, string accountId)
        {
            // A new DocuSignDynamo is built per call; no table object is kept between calls.
            var table = new DocuSignDynamo(tableName);
            table.WriteCredentials(ddbclient, credentials, repositoryId, accountId);
        }

        //LoadCredentials Reading API Credentials
        public static DocuSignCredentials LoadCredentials(IAmazonDynamoDB ddbclient, string repositoryId, string accountId)
        {
            return LoadCredentials(ddbclient, null, repositoryId, accountId);
        }
        public static DocuSignCredentials LoadCredentials(IAmazonDynamoDB ddbclient, string tableName, string repositoryId, string accountId)
        {
            var table = new DocuSignDynamo(tableName);
            return table.ReadCredentials(ddbclient, repositoryId, accountId);
        }

        public static WebDocuSignConfigure StoreDocuSignConfigure(IAmazonDynamoDB ddbclient, string repositoryId, string accountId, WebDocuSignConfigure docuSignConfig)
        {
            return StoreDocuSignConfigure(ddbclient, null, repositoryId, accountId, docuSignConfig);
        }
        public static WebDocuSignConfigure StoreDocuSignConfigure(IAmazonDynamoDB ddbclient, string tableName, string repositoryId, string accountId, WebDocuSignConfigure docuSignConfig)
        {
            // The stored configure is loaded from this same table before the incoming one is
            // saved.
            var table = new DocuSignDynamo(tableName);

            // RestoreOmittedValue needed for OmitValuesToFront Password.
            docuSignConfig.RestoreOmittedValues(table.LoadDocuSignConfigure(ddbclient, repositoryId, accountId));
            // By this point docuSignConfig has been changed in place with stored values, so a
            // placeholder password sent back by the front end is never written. The saved result
            // is hidden again before it is returned.
            return table.SaveDocuSignConfigure(ddbclient, repositoryId, accountId, docuSignConfig).OmitValuesToFront();
        }

        // LoadDocuSignConfigure reads the stored configure and returns it with sensitive values such as passwords omitted.
        public static WebDocuSignConfigure LoadDocuSignConfigure(IAmazonDynamoDB ddbclient, string repositoryId, string accountId)
        {
            return LoadDocuSignConfigure(ddbclient, null, repositoryId, accountId);
        }
        public static WebDocuSignConfigure LoadDocuSignConfigure(IAmazonDynamoDB ddbclient, string tableName, string repositoryId, string accountId)
        {
            var table = new DocuSignDynamo(tableName);
            // Unlike LoadCredentials, this path never hands the stored passwords or other omitted
            // values to the caller.
            return table.LoadDocuSignConfigure(ddbclient, repositoryId, accountId).OmitValuesToFront();

        }

    }
}
