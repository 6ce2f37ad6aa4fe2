// Stand-in for the maker's time-zone library: a zone's settings in the form of Windows' TIME_ZONE_INFORMATION (biases in minutes, UTC = local + bias).
namespace Crankedup.Support.TimeZoneMgnt
{
    public struct TimeZoneInformation
    {
        public int Bias;
        public string StandardName;
        public string DaylightName;
        public int DaylightBias;
    }
}
