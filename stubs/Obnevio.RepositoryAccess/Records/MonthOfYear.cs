// Stand-in for the repository client SDK: a month of a calendar cycle.
namespace Obnevio.RepositoryAccess.Records
{
    public enum MonthOfYear
    {
        January = 1, February, March, April, May, June, July, August, September, October, November, December,
    }
}
