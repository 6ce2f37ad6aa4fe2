using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Metadata
{
    /// <summary>
    /// This class represents the data for a storage freeze on an entry.
    /// </summary>
    public class EntryFreezeInfo
    {
        /// <summary>
        /// A constructor that will take a preformated EntryFreezeInfoInternal object and convert it to the
        /// format expected by the JavaScript on the page.
        /// </summary>
        /// <param name="efi">An EntryFreezeInfoInternal object.</param>
        /// <param name="locale">The user's locale.</param>
        public EntryFreezeInfo(EntryFreezeInfoInternal efi, ISessionLocale locale)
        {
            this.id = efi.id;
            this.reason = efi.reason;
            // Dates go out as locale-formatted short date strings, so the page never parses a raw
            // DateTime.
            this.firstFreezeDate = getFormattedDateString(efi.firstFreezeDate, locale);
            // With no due date, the formatted field stays null, which marks an indefinite freeze.
            if (efi.expectedDueDate.HasValue)
            {
                this.expectedDueDate = getFormattedDateString(efi.expectedDueDate.Value, locale);
            }
            this.multipleFreezeDates = efi.multipleFreezeDates;
            this.isDirect = efi.isDirect;
            this.inheritedFrom = efi.inheritedFrom;
        }

        /// <summary>
        /// This method takes a DateTime and translates it into a format that is
        /// expected by the JavaScript on the page.
        /// </summary>
        /// <param name="date">The DateTime to format.</param>
        /// <param name="locale">The session locale.</param>
        /// <returns>A string that is the DateTime formatted according to the session locale.</returns>
        private static string getFormattedDateString(DateTime date, ISessionLocale locale)
        {
            // The standard "d" short date pattern of the given culture drops the time of day.
            return date.ToString("d", locale.Locale);
        }

        /// <summary>
        /// The id of the frozen entry.
        /// </summary>
        public int id;

        /// <summary>
        /// The reason for the freeze.
        /// </summary>
        public string reason;

        /// <summary>
        /// The formatted date string for the first freeze date.  If multipleFreezeDates is true,
        /// then this is the earliest freeze date.
        /// </summary>
        public string firstFreezeDate;

        /// <summary>
        /// This date indicates when the item freeze is expected to end.
        /// If this date is null, then the entry has an indefinite freeze.
        /// </summary>
        public string expectedDueDate;

        /// <summary>
        /// This boolean indicates whether the item has more than one active storage device freeze.
        /// </summary>
        public bool multipleFreezeDates;

        /// <summary>
        /// This boolean indicates whether the item has a storage device freeze that is directly assigned to it.
        /// </summary>
        public bool isDirect;

        /// <summary>
        /// This string tells which folder the item's storage device freeze is inherited from.
        /// </summary>
        public string inheritedFrom;
    }

    /// <summary>
    /// This class is the intermediate data that holds information about storage freeze on entries.  It
    /// will be used before returning an array of freezes to the browser so we'll know that it does not
    /// contain any null pointers.
    /// </summary>
    public class EntryFreezeInfoInternal
    {
        /// <summary>
        /// The id of the frozen entry.
        /// </summary>
        public int id;

        /// <summary>
        /// The reason for the freeze.
        /// </summary>
        public string reason;

        /// <summary>
        /// The first freeze date.  If multipleFreezeDates is true,
        /// then this is the earliest freeze date.
        /// </summary>
        public DateTime firstFreezeDate;

        /// <summary>
        /// This date indicates when the item freeze is expected to end.
        /// If this date is null, then the entry has an indefinite freeze.
        /// </summary>
        public DateTime? expectedDueDate;

        /// <summary>
        /// This boolean indicates whether the item has more than one active storage device freeze.
        /// </summary>
        public bool multipleFreezeDates;

        /// <summary>
        /// This boolean indicates whether the item has a storage device freeze that is directly assigned to it.
        /// </summary>
        public bool isDirect;

        /// <summary>
        /// This string tells which folder the item's storage device freeze is inherited from.
        /// </summary>
        public string inheritedFrom;
    }
}
