/*
 * Plain data holder for one activity event: an ID, an ActivityType, a time and a string-to-string
 * map of extra data, each exposed through an unchecked get/set property.
 */
using System;
using System.Collections.Generic;
namespace Obnevio.LicenseManager.LMO
{
    public class ActivityEvent
    {
        private int eventID;
        private ActivityType eventType;
        private DateTime eventTime;
        /// <summary>
        /// Never initialized here, so AdditionalData is null until a caller assigns a dictionary.
        /// </summary>
        private Dictionary<String, String> additionalData;     

        public int EventID
        {
            get { return eventID; }
            set { eventID = value; }
        }

        public ActivityType EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }

        public DateTime EventTime
        {
            get { return eventTime; }
            set { eventTime = value; }
        }

        public Dictionary<String, String> AdditionalData
        {
            get { return additionalData; }
            set { additionalData = value; }
        }	
    }
}
