/*
 * Holds an entry's ID and name with longitude, latitude and location text, plus a separate
 * hasGeoData flag.
 */
namespace Contracts.WebAccess
{
    public class EntryGeoData
    {
        public int entryId;
        public string entryName;
        public bool hasGeoData;
        public double longitude;
        public double latitude;
        public string locationDescription;
    }
}
