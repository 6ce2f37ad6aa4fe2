using System.IO;
using System.Text;
using System.Xml.Serialization;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;

namespace Web.Util.Cloud
{
    /// <summary>
    /// Keeps the e-signature API credentials and configuration of one repository of one account
    /// as XML strings in two columns of a key-value table.
    /// </summary>
    public class DocuSignDynamo : ConfigTable
    {
        public override string TableName { get; protected set; }
        protected override string PrimaryKey { get { return "RepositoryId"; } }
        protected override string ConfigFileColumn { get { return "DocuSignConfig"; } }
        private const string CredentialsColumn = "APICredentials";

        public DocuSignDynamo(string tableName = null)
        {
            TableName = string.IsNullOrWhiteSpace(tableName) ? "DocuSignConfig" : tableName;
        }

        private static string Key(string repositoryId, string accountId)
        {
            return accountId + ":" + repositoryId;
        }

        public void WriteCredentials(IAmazonDynamoDB ddbclient, DocuSignCredentials credentials, string repositoryId, string accountId)
        {
            var doc = new Document();
            doc[PrimaryKey] = Key(repositoryId, accountId);
            doc[CredentialsColumn] = Serialize(credentials);
            Table.LoadTable(ddbclient, TableName, DynamoDBEntryConversion.V1).UpdateItem(doc);
        }

        public DocuSignCredentials ReadCredentials(IAmazonDynamoDB ddbclient, string repositoryId, string accountId)
        {
            return Deserialize<DocuSignCredentials>(Read(ddbclient, Key(repositoryId, accountId), CredentialsColumn));
        }

        public WebDocuSignConfigure LoadDocuSignConfigure(IAmazonDynamoDB ddbclient, string repositoryId, string accountId)
        {
            return new WebDocuSignConfigure
            {
                Configuration = Deserialize<DocuSignConfig>(ReadConfiguration(ddbclient, Key(repositoryId, accountId))),
                APICredentials = ReadCredentials(ddbclient, repositoryId, accountId),
            };
        }

        public WebDocuSignConfigure SaveDocuSignConfigure(IAmazonDynamoDB ddbclient, string repositoryId, string accountId, WebDocuSignConfigure docuSignConfig)
        {
            WriteConfiguration(ddbclient, Serialize(docuSignConfig.Configuration), Key(repositoryId, accountId));
            WriteCredentials(ddbclient, docuSignConfig.APICredentials, repositoryId, accountId);
            return LoadDocuSignConfigure(ddbclient, repositoryId, accountId);
        }

        private string Read(IAmazonDynamoDB ddbclient, string key, string column)
        {
            var doc = Table.LoadTable(ddbclient, TableName, DynamoDBEntryConversion.V1).GetItem(key);
            return doc != null && doc.ContainsKey(column) ? (string)doc[column] : null;
        }

        private static string Serialize<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        private static T Deserialize<T>(string xml) where T : new()
        {
            if (string.IsNullOrEmpty(xml))
            {
                return new T();
            }
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
