using System;
using System.Collections.Concurrent;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// The persistent web storage's link to DynamoDB: one client for the process (made from the web
    /// storage's DynamoDB settings on first use) and the tables loaded through it, each loaded once.
    /// </summary>
    internal static class DynamoDBConnectionPool
    {
        private static readonly Lazy<IAmazonDynamoDB> s_client =
            new Lazy<IAmazonDynamoDB>(() => WebStorageUtil.GetDynamoDBClient(WebStorageUtil.GetDynamoDBConfigSettings()));
        private static readonly ConcurrentDictionary<string, Table> s_tables = new ConcurrentDictionary<string, Table>();

        public static DynamoDBConnection GetConnection()
        {
            return new DynamoDBConnection(s_client.Value);
        }

        public static DynamoDBTable GetTable(string tableName)
        {
            return new DynamoDBTable(s_tables.GetOrAdd(tableName, name => (Table)Table.LoadTable(s_client.Value, name)));
        }
    }

    /// <summary>A table taken from the pool for one use.</summary>
    internal sealed class DynamoDBTable : IDisposable
    {
        private readonly Table m_table;

        public DynamoDBTable(Table table)
        {
            m_table = table;
        }

        public Table GetTable()
        {
            return m_table;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The client taken from the pool for one use.</summary>
    internal sealed class DynamoDBConnection : IDisposable
    {
        private readonly IAmazonDynamoDB m_client;

        public DynamoDBConnection(IAmazonDynamoDB client)
        {
            m_client = client;
        }

        public IAmazonDynamoDB GetConnection()
        {
            return m_client;
        }

        public void Dispose()
        {
        }
    }
}
