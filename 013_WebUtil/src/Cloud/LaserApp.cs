using System.IO;
using System.Text;
using System.Xml.Serialization;
using Amazon.DynamoDBv2;

namespace Web.Util.Cloud
{
    /// <summary>
    /// Reads and writes the associated apps configuration of a repository (and, with a user id, of
    /// one user of it) as XML in a key-value table.
    /// </summary>
    public static class LaserApp
    {
        private class LaserAppTable : ConfigTable
        {
            public override string TableName { get; protected set; }
            protected override string PrimaryKey { get { return "RepositoryId"; } }
            protected override string ConfigFileColumn { get { return "WAConfig"; } }

            public LaserAppTable(string tableName)
            {
                TableName = tableName;
            }
        }

        public static WebLaserAppConfigure LoadLaserAppConfigure(IAmazonDynamoDB ddb, string tableName, string userConfigTableName, string repositoryName, string userId)
        {
            string xml = Table(tableName, userConfigTableName, userId).ReadConfiguration(ddb, Key(repositoryName, userId));
            if (string.IsNullOrEmpty(xml))
                return new WebLaserAppConfigure();
            using (StringReader reader = new StringReader(xml))
                return (WebLaserAppConfigure)new XmlSerializer(typeof(WebLaserAppConfigure)).Deserialize(reader);
        }

        /// <summary>Returns the configuration read back from the table.</summary>
        public static WebLaserAppConfigure StoreLaserAppConfigure(IAmazonDynamoDB ddb, string tableName, string userConfigTableName, string repositoryName, string userId, WebLaserAppConfigure config)
        {
            StringBuilder xml = new StringBuilder();
            using (StringWriter writer = new StringWriter(xml))
                new XmlSerializer(typeof(WebLaserAppConfigure)).Serialize(writer, config ?? new WebLaserAppConfigure());
            Table(tableName, userConfigTableName, userId).WriteConfiguration(ddb, xml.ToString(), Key(repositoryName, userId));
            return LoadLaserAppConfigure(ddb, tableName, userConfigTableName, repositoryName, userId);
        }

        private static LaserAppTable Table(string tableName, string userConfigTableName, string userId)
        {
            return new LaserAppTable(string.IsNullOrEmpty(userId) ? tableName : userConfigTableName);
        }

        private static string Key(string repositoryName, string userId)
        {
            return string.IsNullOrEmpty(userId) ? repositoryName : repositoryName + "/" + userId;
        }
    }
}
