using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.WebAccess
{
    /// <summary>
    /// The folder-change service (App_Services/FolderNotification.svc) of the served web app, which
    /// another web server calls with a session signed in to the repository. The session is signed
    /// in here, in the site's store (the process's store setting), so the class runs in a
    /// collection without parallel runs.
    /// </summary>
    [Collection("Web app session")]
    public class FolderNotificationHttpTests : IClassFixture<ServedWebAccessSite>
    {
        private readonly ServedWebAccessSite m_site;

        public FolderNotificationHttpTests(ServedWebAccessSite site)
        {
            m_site = site;
        }

        private string SignedInSession()
        {
            string store = Environment.GetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE");
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", m_site.Store);
            try
            {
                var session = new Session();
                session.LogIn("admin", ServedWebAccessSite.Password, new RepositoryRegistration("localhost", ServedWebAccessSite.Repository));
                using (var stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, session);
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", store);
            }
        }

        [Fact]
        public void ServiceTakesASessionsUnsubscriptionFromAFolder()
        {
            string call = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><UnsubscribeToFolderChanges xmlns=\"http://tempuri.org/\">" +
                "<sessionId>other-server-session</sessionId><raSession>" + SignedInSession() + "</raSession><folderId>1</folderId></UnsubscribeToFolderChanges></s:Body></s:Envelope>";

            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Send("App_Services/FolderNotification.svc", "text/xml; charset=utf-8", call,
                "SOAPAction", "\"http://tempuri.org/IFolderChangeService/UnsubscribeToFolderChanges\"");

            Assert.Equal(200, reply.Status);
            Assert.Contains("<UnsubscribeToFolderChangesResponse xmlns=\"http://tempuri.org/\" />", reply.Body);
        }
    }
}
