using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;

using Obnevio.WebAccess;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// This class is used by scanning to store information about time zones and culture.
    /// This data is stored in the session and is updated when scanning requests are made
    /// from the client and the session begins to time out.
    /// </summary>
    public class ScanningDateTimeInfo
    {
        private string _locale;
        private string _timeZoneId;
        private string _calendar;

        public string Locale
        {
            get { return _locale; }
            set { _locale = value; }
        }
        public string TimeZoneId
        {
            get { return _timeZoneId; }
            set { _timeZoneId = value; }
        }
        public string Calendar
        {
            get { return _calendar; }
            set { _calendar = value; }
        }
    }
}
