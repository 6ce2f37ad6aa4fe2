// Stand-in for the storage center library: persistent stores in a DynamoDB table.
using Amazon.DynamoDBv2;

namespace Obnevio.StorageCenter.Dynamo
{
    public class DynamoPersistentStorageFactory : IPersistentStorageFactory
    {
        public DynamoPersistentStorageFactory(AmazonDynamoDBClient client, string tableName)
        {
            Client = client;
            TableName = tableName;
        }

        public AmazonDynamoDBClient Client { get; private set; }
        public string TableName { get; private set; }
        public StorageTech Tech { get { return StorageTech.Dynamo; } }
    }
}
