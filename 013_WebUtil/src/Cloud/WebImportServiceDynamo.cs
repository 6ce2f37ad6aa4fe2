/*
 * Stores and loads an import service configuration as XML text, one DynamoDB item per repository,
 * keyed by RepositoryId with the XML in the WAConfig attribute. StoreInDynamo serializes the
 * object, writes it with UpdateItem and then reads it back through ReadFromDynamo, so the object
 * returned is the round-tripped copy. ReadFromDynamo fetches only that attribute and deserializes
 * it.
 */
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.IO;

namespace Web.Util.Cloud
{
    public class WebImportServiceDynamo : ConfigTable
    {
        public override string TableName { get; protected set; } = null;
        protected override string PrimaryKey { get { return "RepositoryId"; } }
        protected override string ConfigFileColumn { get { return "WAConfig"; } }

        public WebImportServiceDynamo(string tableName = null)
        {
            // Null, empty or whitespace names fall back to the default table; for example new
            // WebImportServiceDynamo(" ") uses CloudImportServicesConfig.
            TableName = string.IsNullOrWhiteSpace(tableName) ? "CloudImportServicesConfig" : tableName;
        }

        public ImportServiceConfigure ReadFromDynamo(IAmazonDynamoDB ddbclient, string repositoryName)
        {
            Document doc = LoadFromDynamoDb(ddbclient, TableName, PrimaryKey, repositoryName, new string[] { ConfigFileColumn });

            ImportServiceConfigure config = new ImportServiceConfigure();
            // A missing item, a missing attribute or an empty string all yield a freshly
            // constructed configuration rather than null.
            if (doc != null && doc.ContainsKey(ConfigFileColumn) && !string.IsNullOrEmpty((string)doc[ConfigFileColumn]))
            {
                string xml = (string)doc[ConfigFileColumn];
                // The text is turned into UTF-8 bytes without a byte order mark, matching how
                // StoreInDynamo encodes it.
                UTF8Encoding encoding = new UTF8Encoding(false);
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ImportServiceConfigure));
                using (MemoryStream sm = new MemoryStream(encoding.GetBytes(xml)))
                {
                    config = (ImportServiceConfigure)ser.Deserialize(sm);
                }
            }
            return config;
        }

        private Document LoadFromDynamoDb(IAmazonDynamoDB ddbclient, string tableName, string primaryKeyName, string primaryKey, IEnumerable<string> columns)
        {
            Table table = (Table)Table.LoadTable(ddbclient, tableName, DynamoDBEntryConversion.V1);

            // Only the listed attributes are fetched; GetItem returns null when no item has the
            // given key.
            var config = new GetItemOperationConfig
            {
                AttributesToGet = columns.ToList()
            };
            return table.GetItem((Primitive)primaryKey, config);
        }

        public ImportServiceConfigure StoreInDynamo(IAmazonDynamoDB ddbclient, string repositoryName, ImportServiceConfigure config)
        {
            Table table = (Table)Table.LoadTable(ddbclient, TableName, DynamoDBEntryConversion.V1);

            Document document = new Document();
            document[PrimaryKey] = repositoryName;
            // Writing through a MemoryStream with a UTF-8 encoder that emits no byte order mark
            // makes the XML declaration say utf-8 and keeps a byte order mark out of the stored
            // string.
            UTF8Encoding encoder = new UTF8Encoding(false);
            //https://stackoverflow.com/questions/1415305/xml-serialization-to-string
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ImportServiceConfigure));
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(ms, encoder))
                {
                    // The writer must be disposed before ToArray is called, so that its buffered
                    // output is flushed into the stream.
                    ser.Serialize(writer, config);
                }
                document[ConfigFileColumn] = encoder.GetString(ms.ToArray());
            }

            SaveToDynamoDb(ddbclient, TableName, PrimaryKey, repositoryName, document);
            return this.ReadFromDynamo(ddbclient, repositoryName);
        }

        private Document SaveToDynamoDb(IAmazonDynamoDB ddbclient, string tableName, string primaryKeyName, string primaryKey, Document data)
        {
            Table table = (Table)Table.LoadTable(ddbclient, tableName, DynamoDBEntryConversion.V1);

            // UpdateItem picks the item by the RepositoryId stored in the document, creating the
            // item when it is absent and replacing its WAConfig attribute.
            return table.UpdateItem(data);
        }
    }
}
