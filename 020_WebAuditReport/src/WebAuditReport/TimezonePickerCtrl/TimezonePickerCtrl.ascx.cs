/*
 * Rebuilds a time zone drop-down on every load with a blank leading entry and one entry per system
 * time zone. When the hosting page is an AuditPage, it then selects the entry matching that page's
 * saved display mode. selectItem locates an entry by its numeric value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using WebAuditReport.TimezoneConverter;
using Crankedup.Support.TimeZoneMgnt;
 

namespace WebAuditReport.TimezonePickerCtrl
{
    public partial class TimezonePickerCtrl : System.Web.UI.UserControl
    {
        protected DropDownList TimezoneList;

        protected void Page_Load(object sender, EventArgs e)
        {
            TimezoneList.Items.Clear();
            // The list is cleared first because it is rebuilt on every load, postbacks included;
            // the blank entry carries the value 2.
            ListItem item = new ListItem("", "2");
            TimezoneList.Items.Add(item);

            for (int i = 0; i < TimeZoneHelper.SystemTimeZones.Length; i++)
            {
                Crankedup.Support.TimeZoneMgnt.TimeZoneInfo tz = TimeZoneHelper.SystemTimeZones[i];

                // Each value is TIMEZONE_SYSTEM_BASE plus the zone's index, so a selected value
                // maps back to a position in SystemTimeZones.
                ListItem newItem = new ListItem(tz.Name, Convert.ToString((TimezoneSettings.TIMEZONE_SYSTEM_BASE+i)));
                TimezoneList.Items.Add(newItem);
            }
            
            if (Page.Page is AuditPage)
            {
                OverallReportParams param = (Page.Page as AuditPage).param;

                selectItem(param.TimezoneSettings.TimezoneDisplayMode);
            }
        }

        /// <summary>
        /// Select the given item. values that can be passed in are: 2, 100,101,102...
        /// </summary>
        /// <param name="choice">The choice.</param>
        public bool selectItem(int choice)
        {
            bool found = false;

            // Entries are matched by exact string, and "D" gives plain digits, for example 101
            // becomes "101". When nothing matches, the method returns false and leaves the current
            // selection unchanged.
            string choiceValue = choice.ToString("D");
            for (int i = 0; i < TimezoneList.Items.Count; i++)
            {
                ListItem curItem = TimezoneList.Items[i];

                if (curItem.Value == choiceValue)
                {
                    TimezoneList.SelectedIndex = i;
                    found = true;
                    break;
                }
            }

            return found;
        }
    }
}
