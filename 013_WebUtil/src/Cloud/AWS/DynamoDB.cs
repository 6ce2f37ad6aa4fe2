/*
 * Describes DynamoDB tables and creates any that are missing. DynamoTableDefinition holds a name,
 * key schema and attribute definitions and can create its table, blocking until it is active.
 * DynamoTable.SetupTables walks a list of definitions, loads each by name, and calls CreateTable
 * only for those whose load reports the table as not found.
 */
using System;
using System.Collections.Generic;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Amazon.Util;

namespace Web.Util.Cloud.AWS
{
    public class DynamoTableDefinition
    {
        public string Name { get; set; }
        public List<KeySchemaElement> KeySchema { get; set; }
        public List<AttributeDefinition> AttributeDefinitions { get; set; }
        public DynamoTableDefinition()
        {
            // Both lists start empty so callers can add entries directly; every key schema
            // attribute must also appear in AttributeDefinitions for DynamoDB to accept the create
            // request.
            KeySchema = new List<KeySchemaElement>();
            AttributeDefinitions = new List<AttributeDefinition>();
        }

        /// <summary>
        /// Creates a DynamoDB table with the specified name.
        /// </summary>
        ///
        public void CreateTable(IAmazonDynamoDB ddbclient, long readUnits, long writeUnits)
        {
            // The lists are handed to the request as they are, and one read and write capacity
            // applies to the whole table.
            CreateTableRequest request = new CreateTableRequest
            {
                TableName = Name,
                ProvisionedThroughput = new ProvisionedThroughput
                {
                    ReadCapacityUnits = readUnits,
                    WriteCapacityUnits = writeUnits,
                },
                KeySchema = KeySchema,
                AttributeDefinitions = AttributeDefinitions
            };

            // Create table.
            ddbclient.CreateTable(request);

            // Wait for table to become active.
            var describeTableRequest = new DescribeTableRequest
            {
                TableName = Name
            };
            bool isActive = false;
            while (!isActive)
            {

                // The sleep comes before the first status check, so even a table that is active at
                // once costs at least five seconds; polling repeats until the status equals Active
                // ignoring case, with no cap on the number of attempts.
                System.Threading.Thread.Sleep(5000);
                var tableStatus = ddbclient.DescribeTable(describeTableRequest).Table.TableStatus;
                if (string.Equals(tableStatus, "Active", StringComparison.InvariantCultureIgnoreCase))
                    isActive = true;
            }

        }

    }
    class DynamoTable
    {
        /// <summary>
        /// Setups the AWS DynamoDB tables.
        /// </summary>
        public static void SetupTables(IAmazonDynamoDB ddbclient, IEnumerable<DynamoTableDefinition> tableDefs, long readUnits, long writeUnits)
        {

            foreach (DynamoTableDefinition tableDef in tableDefs)
            {
                // Check if the table already exists.
                Table existingTable = null;
                try
                {
                    // Only ResourceNotFoundException is caught, so any other failure, such as bad
                    // credentials, propagates and stops the loop before the remaining definitions
                    // are handled.
                    existingTable = (Table)Table.LoadTable(ddbclient, tableDef.Name, DynamoDBEntryConversion.V1);
                }
                catch (ResourceNotFoundException)
                {
                    // Swallow only if the table doesn't exist
                }

                // If the table does not exist create it; otherwise validate its structure.
                if (existingTable == null)
                {
                    // Every new table gets the same read and write units; tables that already
                    // exist are not changed here.
                    tableDef.CreateTable(ddbclient, readUnits, writeUnits);
                }
                else
                {
                    ValidateTable(existingTable);
                }
            }
        }

        private static void ValidateTable(Table table)
        {

        }
    }
}
