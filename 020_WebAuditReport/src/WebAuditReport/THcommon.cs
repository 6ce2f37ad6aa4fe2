/*
 * Serializable holders for a client-chosen date range: a range type, start and end date-time
 * objects, and an age in days. Each date-time object keeps separate date, time and combined
 * values.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebAuditReport
{
    [Serializable]
    public class ClientDateTimeObj
    {
        public bool isDateValid;
        public bool isTimeValid;

        public DateTime date;
        public DateTime time;
        public DateTime datetime;

        public String timeString;

        /// <summary>
        /// Returns datetime when both flags are set, date when only the date is valid, and
        /// otherwise time, even when neither flag is set.
        /// </summary>
        public DateTime curValue
        {
            get
            {
                if (isDateValid && isTimeValid)
                    return datetime;

                if (isDateValid)
                    return date;

                return time;
            }
        }
    }

    [Serializable]
    public class ClientDateRangeObj
    {
        public String rangeType;
        public ClientDateTimeObj startTimeObj;
        public ClientDateTimeObj endTimeObj;
        public int ageInDays;

        public ClientDateRangeObj()
        {
            this.startTimeObj = new ClientDateTimeObj();
            this.endTimeObj = new ClientDateTimeObj();
        }
    }

}
