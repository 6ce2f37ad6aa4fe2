using System.Linq;
using Obnevio.LicenseManager.LMO;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.LicenseManagerLMO
{
    public class LicenseManagerTests : IClassFixture<LicenseServerFixture>
    {
        private readonly LicenseServerFixture m_Fixture;

        public LicenseManagerTests(LicenseServerFixture fixture)
        {
            m_Fixture = fixture;
        }

        private Database LogIn(string user, string password)
        {
            Database db = Server.Connect(m_Fixture.Address, false).GetDatabaseByRealmName(LicenseServerFixture.Realm);
            db.LoginObnevio(null, user, password);
            return db;
        }

        [Fact]
        public void ConnectsAndLogsIn()
        {
            Database db = LogIn("admin", "admin-pass");

            Assert.Equal(LicenseServerFixture.Realm, db.RealmName);
            Assert.False(string.IsNullOrEmpty(db.GetSessionToken().Token));
            Assert.Contains("<Assertion ", db.GetSerializedToken());
        }

        [Fact]
        public void ListsUsersAndGroups()
        {
            Database db = LogIn("admin", "admin-pass");

            // 256 (0x100) leaves out application accounts, as the web app asks.
            var users = db.GetAllUsersEx(0, 256).Select(u => u.Name).ToList();
            Assert.Contains("jsmith", users);
            Assert.DoesNotContain("service", users);
            Assert.True(db.GetAllUsersEx(0, 256).All(u => u.IsObnevioUser));

            Group staff = db.GetAllGroups().Single(g => g.Name == "Staff");
            Assert.Equal(new[] { "admin", "jsmith" }, staff.GetMembers().Values.OrderBy(n => n));
        }

        [Fact]
        public void CreatesAUserWhoCanLogIn()
        {
            Database db = LogIn("admin", "admin-pass");
            ObnevioUser user = ObnevioUser.Create(db);
            user.Name = "newhire";
            user.Password = "first-day";
            user.Register();

            Assert.NotEqual(0, user.ID);
            Assert.Contains(db.GetAllUsers(), u => u.SIDString == user.SIDString);
            Assert.False(string.IsNullOrEmpty(LogIn("newhire", "first-day").GetSessionToken().Token));
        }

        [Fact]
        public void ActivationIsRefused()
        {
            Database db = LogIn("admin", "admin-pass");

            LMOException ex = Assert.Throws<LMOException>(() => db.Activate("ABCD-EFGH-IJKL"));
            Assert.Equal((int)LicenseManager.LMO.DirectoryServices.LMErrorCodes.ErrActivationFailed, ex.ErrorCode);
            Assert.False(db.IsLicenseValid);
        }

        [Fact]
        public void WrongPasswordIsReportedWithItsErrorCode()
        {
            LMOException ex = Assert.Throws<LMOException>(() => LogIn("admin", "wrong"));
            Assert.Equal((int)LicenseManager.LMO.DirectoryServices.LMErrorCodes.ErrInvalidUsernamePassword, ex.ErrorCode);
        }
    }
}
