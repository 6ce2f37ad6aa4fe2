using System;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Information about an eventdate for display in the Web Client's View Properties
    /// </summary>
    [Serializable()]
    public class EventDateInfo
    {
        /// <summary>
        /// Event date row for the properties view; Date and DateString are both kept as strings.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string Date { get; set; }

        public string DateString { get; set; }
    }
}
