using System;
using System.Collections.Generic;
using System.Security.Claims;
using Amazon.DynamoDBv2;
using Obnevio.Tests.Support;
using Web.Util.Cache;
using Web.Util.Cloud;
using Web.Util.Cloud.AWS;
using Web.Util.Collections;
using Xunit;

namespace Obnevio.Tests.WebUtil
{
    public class CacheTests
    {
        [Fact]
        public void ComputationCacheComputesOnceAndRequeuesAFailure()
        {
            var cache = new ComputationCache<string, int>(new Dictionary<string, int>());
            int runs = 0;
            Assert.Equal(3, cache.QueryCache("abc", k => { runs++; return k.Length; }));
            Assert.Equal(3, cache.QueryCache("abc", k => { runs++; return -1; }));
            Assert.Equal(1, runs);

            Assert.ThrowsAny<Exception>(() => cache.QueryCache("bad", k => throw new InvalidOperationException()));
            Assert.Equal(7, cache.QueryCache("bad", k => 7));
        }

        [Fact]
        public void LazyDictionaryDropsAFailedFactory()
        {
            var dict = new LazyConcurrentDictionary<int, string>();
            Assert.Throws<InvalidOperationException>(() => dict.GetOrAdd(1, k => throw new InvalidOperationException()));
            Assert.False(dict.ContainsKey(1));
            Assert.Equal("1", dict.GetOrAdd(1, k => k.ToString()));
        }

        [Fact]
        public void CachedValueExpires()
        {
            using (var cached = new CachedValue<string>(50))
            {
                cached.Value = "x";
                Assert.Equal("x", cached.Value);
                var waited = System.Diagnostics.Stopwatch.StartNew();
                while (cached.Value != null && waited.ElapsedMilliseconds < 10000)
                {
                    System.Threading.Thread.Sleep(20);
                }
                Assert.Null(cached.Value);
            }
        }
    }

    public class CollectionsTests
    {
        [Fact]
        public void DateBinnerBinsRecentAndOldDates()
        {
            var binner = new DateBinner(System.Globalization.CultureInfo.InvariantCulture);
            Assert.Equal(BinType.Today, binner.GetBin(DateTime.Now));
            Assert.Equal(BinType.Yesterday, binner.GetBin(DateTime.Now.AddDays(-1)));
            Assert.Equal(BinType.Older, binner.GetBin(DateTime.Now.AddDays(-400)));
            Assert.ThrowsAny<Exception>(() => binner.GetBin(DateTime.Now.AddDays(2)));
        }

        [Fact]
        public void ThreadSafeDictionaryFiltersEntries()
        {
            var dict = new ThreadSafeDictionary<string, int>(new Dictionary<string, int>());
            dict["a"] = 1;
            dict["b"] = 2;
            Assert.Equal(new[] { "b" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(dict.GetWhere(p => p.Value > 1), p => p.Key)));
        }
    }

    public class ClaimsAndDocuSignTests
    {
        private const string Role = "http://obnevio.com/identity/claims/catalyst/roles";

        [Fact]
        public void ClaimsReaderSplitsRolesByKind()
        {
            var reader = new ClaimsReader(new ClaimsIdentity(new[]
            {
                new Claim(Role, "repo1:CreateSession"),
                new Claim(Role, "form1:CreateFormsSession"),
                new Claim(Role, "123:DesignReport"),
                new Claim("http://obnevio.com/identity/claims/catalyst/customerid", "123"),
            }));
            Assert.Equal(new[] { "repo1" }, reader.GetRepositories());
            Assert.Equal(new[] { "form1" }, reader.GetForms());
            Assert.True(reader.CanCreateAnalyticsReport());
            Assert.False(reader.CanCreateAnalyticsReport("999"));
        }

        [Fact]
        public void PasswordsAreMaskedForTheFrontAndRestoredFromTheStore()
        {
            var stored = new WebDocuSignConfigure();
            stored.APICredentials.ApiPassword = "secret";
            stored.Configuration.LoginInfo.ObnevioUserName = "admin";

            var front = stored.OmitValuesToFront();
            Assert.NotEqual("secret", front.APICredentials.ApiPassword);
            Assert.Null(front.Configuration.LoginInfo.ObnevioUserName);

            front.RestoreOmittedValues(stored);
            Assert.Equal("secret", front.APICredentials.ApiPassword);
            Assert.Equal("admin", front.Configuration.LoginInfo.ObnevioUserName);
        }
    }

    /// <summary>
    /// The configuration tables against a local DynamoDB (moto_server).
    /// </summary>
    public class DynamoTests : IClassFixture<DynamoTests.Moto>
    {
        public class Moto : ServerProcess
        {
            public Moto() : base("moto_server", port => "-H 127.0.0.1 -p " + port) { }
        }

        private class Options : DynamoDBConfigOptions
        {
            public string AccessKey { get; set; }
            public string SecretKey { get; set; }
            public string ProfileName { get; set; }
            public string ProfilesLocation { get; set; }
            public string RegionName { get; set; }
            public string ServiceURL { get; set; }
            public string Application { get; set; }
            public int InitialReadUnits { get; set; }
            public int InitialWriteUnits { get; set; }
            public bool CreateIfNotExist { get; set; }
            public string LocalUrl { get; set; }
        }

        private readonly IAmazonDynamoDB m_client;

        public DynamoTests(Moto moto)
        {
            m_client = Dynamo.GetDynamoClient(new Options { LocalUrl = moto.Url });
        }

        [Fact]
        public void ImportServiceConfigurationRoundTrips()
        {
            var table = new WebImportServiceDynamo();
            table.EnsureDynamoTable(m_client);
            Assert.True(table.ReadFromDynamo(m_client, "repo").ServiceControl.OfficeOnlineEnabled);

            var config = new ImportServiceConfigure();
            config.ServiceControl.OfficeOnlineEnabled = false;
            Assert.False(table.StoreInDynamo(m_client, "repo", config).ServiceControl.OfficeOnlineEnabled);
            Assert.False(table.ReadFromDynamo(m_client, "repo").ServiceControl.OfficeOnlineEnabled);
        }

        [Fact]
        public void DocuSignConfigurationIsStoredAndLoadedMasked()
        {
            new DocuSignDynamo().EnsureDynamoTable(m_client);
            var config = new WebDocuSignConfigure();
            config.APICredentials.ApiEmail = "a@b.c";
            config.APICredentials.ApiPassword = "pw";
            DocuSign.StoreDocuSignConfigure(m_client, "repo", "acct", config);

            Assert.Equal("pw", DocuSign.LoadCredentials(m_client, "repo", "acct").ApiPassword);
            var loaded = DocuSign.LoadDocuSignConfigure(m_client, "repo", "acct");
            Assert.Equal("a@b.c", loaded.APICredentials.ApiEmail);
            Assert.NotEqual("pw", loaded.APICredentials.ApiPassword);
        }
    }
}
