// Stand-in for the repository client SDK: the unit of a vital record's review interval.
namespace Obnevio.RepositoryAccess.Records
{
    public enum ReviewIntervalUnit
    {
        None = 0,
        Undefined = None,
        Days = 1,
        Weeks = 2,
        Months = 3,
        Years = 4,
    }
}
