using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Obnevio.Tests.WebUtil;
using Obnevio.WebAccess.WebStorage;
using Xunit;

namespace Obnevio.Tests.WebStorage
{
    /// <summary>
    /// The web app's persistent session storage in DynamoDB (a local one, moto_server, named to the
    /// cloud SDK by its environment settings), in an application domain of its own. The settings
    /// are the process's: the class runs in the collection without parallel runs.
    /// </summary>
    [Collection("Web app session")]
    public class WebStorageTests : IClassFixture<DynamoTests.Moto>
    {
        private readonly DynamoTests.Moto m_moto;

        public WebStorageTests(DynamoTests.Moto moto)
        {
            m_moto = moto;
        }

        [Fact]
        public void ASessionDictionaryLargerThanOneQueryAnswerListsAndClearsEveryEntry()
        {
            // the administrator's table of session dictionaries
            using (var client = new AmazonDynamoDBClient("key", "secret", new AmazonDynamoDBConfig { ServiceURL = m_moto.Url }))
            {
                client.CreateTable(new CreateTableRequest
                {
                    TableName = "WebStorageDictionary",
                    KeySchema = new List<KeySchemaElement> { new KeySchemaElement("DictionaryName", KeyType.HASH), new KeySchemaElement("ObjKey", KeyType.RANGE) },
                    AttributeDefinitions = new List<AttributeDefinition> { new AttributeDefinition("DictionaryName", ScalarAttributeType.S), new AttributeDefinition("ObjKey", ScalarAttributeType.S) },
                    ProvisionedThroughput = new ProvisionedThroughput(5, 5),
                });
            }
            string[] names = { "AWS_ENDPOINT_URL_DYNAMODB", "AWS_ACCESS_KEY_ID", "AWS_SECRET_ACCESS_KEY", "AWS_REGION" };
            string[] values = { m_moto.Url, "key", "secret", "us-east-1" };
            string[] old = names.Select(Environment.GetEnvironmentVariable).ToArray();
            for (int i = 0; i < names.Length; i++) Environment.SetEnvironmentVariable(names[i], values[i]);
            AppDomain domain = AppDomain.CreateDomain("web storage", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
            });
            try
            {
                var storage = (WebStorageDomain)domain.CreateInstanceAndUnwrap(typeof(WebStorageDomain).Assembly.FullName, typeof(WebStorageDomain).FullName);
                // twelve page images of 100 KB: more than one answer of the table holds (1 MB)
                Assert.Equal("12 keys, 12 values, 12 entries, count 12; after Clear 0", storage.FillAndClear("session1", "pages", 12, 100000));
            }
            finally
            {
                AppDomain.Unload(domain);
                for (int i = 0; i < names.Length; i++) Environment.SetEnvironmentVariable(names[i], old[i]);
            }
        }
    }

    public sealed class WebStorageDomain : MarshalByRefObject
    {
        /// <summary>
        /// Fills a session's dictionary in the storage with entries of the size, lists it and
        /// clears it: "n keys, n values, n entries, count n; after Clear n", or the exception.
        /// </summary>
        public string FillAndClear(string sessionId, string name, int entries, int size)
        {
            try
            {
                Type type = typeof(WebStorageUtil).Assembly.GetType("Obnevio.WebAccess.WebStorage.DynamoDBStorageDictionary`1", true).MakeGenericType(typeof(byte[]));
                var dictionary = (IDictionary<string, byte[]>)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new object[] { sessionId, name, true }, null);
                for (int i = 0; i < entries; i++)
                {
                    dictionary.Add("page" + i, new byte[size]);
                }
                int enumerated = 0;
                foreach (KeyValuePair<string, byte[]> entry in dictionary)
                {
                    enumerated++;
                }
                string listed = dictionary.Keys.Count + " keys, " + dictionary.Values.Count + " values, " + enumerated + " entries, count " + dictionary.Count;
                dictionary.Clear();
                return listed + "; after Clear " + dictionary.Keys.Count;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }
    }
}
