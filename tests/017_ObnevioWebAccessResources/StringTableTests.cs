using System.Globalization;
using Obnevio.WebAccess.Resources;
using Xunit;

namespace Obnevio.Tests.Resources
{
    public class StringTableTests
    {
        [Fact]
        public void GetStringReturnsTheTextOfAKnownKeyAndTheKeyOfAnUnknownOne()
        {
            CultureInfo en = CultureInfo.GetCultureInfo("en");
            Assert.Equal("Certificate {0}", StringTable.GetString("VIEW_CERTIFICATE", en));
            Assert.Equal("ltr", StringTable.GetString("_DIRECTION", en));
            Assert.Equal("NO_SUCH_KEY", StringTable.GetString("NO_SUCH_KEY", en));
            Assert.Equal("EIC_NOT_IDENTIFIED", StringTable.GetErrorString("EIC_NOT_IDENTIFIED", "en"));
        }
    }
}
