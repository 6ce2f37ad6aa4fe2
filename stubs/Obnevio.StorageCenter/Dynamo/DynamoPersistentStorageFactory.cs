// Stand-in for the storage center library: persistent stores in a DynamoDB table.
using Amazon.DynamoDBv2;

namespace Obnevio.StorageCenter.Dynamo
{
    public class DynamoPersistentStorageFactory : IPersistentStorageFactory
    {
        private readonly AmazonDynamoDBClient m_client;
        private readonly string m_tableName;

        public DynamoPersistentStorageFactory(AmazonDynamoDBClient client, string tableName)
        {
            m_client = client;
            m_tableName = tableName;
        }

        public StorageTech Tech { get { return StorageTech.Dynamo; } }
    }
}
