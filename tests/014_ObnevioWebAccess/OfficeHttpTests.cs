using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Office
{
    /// <summary>
    /// The served site's Office add-in and health web services, asked over HTTP as the add-ins'
    /// connector (SOAP 1.1) and a monitor ask them, before anyone can sign in.
    /// </summary>
    public class OfficeHttpTests : IClassFixture<ServedWebAccessSite>
    {
        private readonly ServedWebAccessSite m_site;

        public OfficeHttpTests(ServedWebAccessSite site)
        {
            m_site = site;
        }

        private ServedWebAccessSite.Reply Soap(string operation, string parameters)
        {
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + operation + " xmlns=\"http://tempuri.org/\">" + parameters + "</" + operation + "></soap:Body></soap:Envelope>";
            return m_site.NewBrowser().Send("App_Services/OfficeIntegrationService.asmx", "text/xml; charset=utf-8", envelope,
                "SOAPAction", "\"http://tempuri.org/" + operation + "\"");
        }

        [Fact]
        public void TheListingOfASessionNotSignedInAnswersItsError()
        {
            ServedWebAccessSite.Reply reply = Soap("GetEntryListing", "<repositoryName>Repo</repositoryName><entryId>1</entryId>");

            Assert.Equal(200, reply.Status);
            Assert.Contains("<GetEntryListingResult><Error><ErrorCode>-1</ErrorCode><Message>INVALID_CONNECTION</Message>", reply.Body);
            Assert.Contains("<Success>false</Success>", reply.Body);
        }

        [Fact]
        public void SigningInWithAnUnknownSharingKeyIsRefused()
        {
            ServedWebAccessSite.Reply reply = Soap("Authenticate", "<repositoryName>Repo</repositoryName><options><SharingKey>nokey</SharingKey><Reconnect>false</Reconnect></options>");

            Assert.Equal(200, reply.Status);
            Assert.Contains("<AuthenticateResult><Error><ErrorCode>-1</ErrorCode><Message>INVALID_CONNECTION</Message>", reply.Body);
        }

        [Fact]
        public void HealthIsReportedToTheLocalMachine()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().PostJson("App_Services/HealthService.asmx/CheckHealth", "{}");

            Assert.Equal(200, reply.Status);
            Assert.Contains("\\\"License\\\":{\\\"LicenseError\\\":\\\"LICENSE_READER_EXCEPTION The licence file ", reply.Body);
            Assert.Contains("CriticalErrors", reply.Body);
        }
    }
}
