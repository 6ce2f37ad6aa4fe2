/*
 * Plain data holder for browser time zone offsets and number separators; fields start false, zero
 * or null.
 */
using System.Web;

namespace Contracts.WebAccess
{
    public class BrowserLocaleInfo
    {
        public bool setTimezone = false;
        public int utcOffset = default(int);
        public int dstOffset = default(int);
        public string thousandsSeparator = default(string);
        public string decimalseparator = default(string);
    }
}
