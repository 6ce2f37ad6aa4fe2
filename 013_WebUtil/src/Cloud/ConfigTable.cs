/*
 * Stores and loads one configuration text per repository id in a DynamoDB table whose name, key
 * attribute and config attribute come from a subclass. Writes send the key and text through
 * UpdateItem. Reads fetch only the config attribute and can parse it into an XmlDocument.
 * EnsureDynamoTable hands the same key layout, via Definition, to DynamoTable.SetupTables, so the
 * table exists with a matching key before reads and writes reach it.
 */
using System.Xml;
using System.Collections.Generic;

using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.DynamoDBv2.DocumentModel;
using Web.Util.Cloud.AWS;

namespace Web.Util.Cloud
{
    /// <summary>
    /// ConfigTable are DynamoDB table that contain our configuation files.
    /// </summary>
    public abstract class ConfigTable
    {
        /// <summary>
        /// Subclasses supply these three names; Definition declares PrimaryKey as the hash key, so
        /// reads and writes by repository id line up with it.
        /// </summary>
        public abstract string TableName { get; protected set; }
        protected abstract string PrimaryKey { get; }
        protected abstract string ConfigFileColumn { get; }

        public void WriteConfigurationXml(IAmazonDynamoDB ddbclient, XmlDocument config, string repositoryId)
        {
            WriteConfiguration(ddbclient, config.InnerXml, repositoryId);
        }

        public void WriteConfiguration(IAmazonDynamoDB ddbclient, string config, string repositoryId)
        {
            // Write and read both load the table with the same V1 conversion, so the string
            // mapping of the stored text is consistent on both paths.
            var table = Table.LoadTable(ddbclient, TableName, DynamoDBEntryConversion.V1);

            var doc = new Document();

            doc[PrimaryKey] = repositoryId;
            doc[ConfigFileColumn] = config;

            // UpdateItem creates the item when the key is new and otherwise sets only the config
            // attribute, leaving any other attributes on the item as they were.
            table.UpdateItem(doc);
        }

        public XmlDocument ReadConfigurationXml(IAmazonDynamoDB ddbclient, string repositoryId) 
        {
            var config = new XmlDocument();
            // A null resolver stops XmlDocument from fetching external DTDs or entities named in
            // the stored text.
            config.XmlResolver = null;
            config.LoadXml( ReadConfiguration(ddbclient, repositoryId));
            return config;
        }

        public string ReadConfiguration(IAmazonDynamoDB ddbclient, string repositoryId)
        {
            var table = Table.LoadTable(ddbclient, TableName, DynamoDBEntryConversion.V1);

            var operationConfig = new GetItemOperationConfig();
            // Limiting the fetch to the config column means the returned document holds just that
            // attribute.
            operationConfig.AttributesToGet = new List<string> { ConfigFileColumn };
            var doc = table.GetItem(repositoryId, operationConfig);
            // GetItem returns null when no item has this key, and that comes back to the caller as
            // a null config.
            if( doc != null )
                return (string)doc[ConfigFileColumn];

            return null;
        }

        public void EnsureDynamoTable(IAmazonDynamoDB ddbclient)
        {
            // Passes this table's definition along with two fixed numeric arguments whose meaning
            // lies in SetupTables.
            DynamoTable.SetupTables( ddbclient, new[] { Definition }, 1000L, 1000L );
        }

        internal DynamoTableDefinition Definition
        {
            get
            {
                // A new definition is built on every get. It has one string hash key, and only
                // that attribute is declared, since DynamoDB needs attribute definitions just for
                // key attributes.
                return new DynamoTableDefinition
                {
                    Name = TableName,
                    KeySchema = { new KeySchemaElement {AttributeName = PrimaryKey, KeyType = "HASH" } },
                    AttributeDefinitions =
                    {
                        new AttributeDefinition {AttributeName = PrimaryKey, AttributeType = "S"},
                    },
                };
            }
        }
    }
}
