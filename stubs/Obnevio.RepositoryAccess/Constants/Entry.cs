// Stand-in for the repository client SDK: the constants of entries (their kinds by the older names).
namespace Obnevio.RepositoryAccess.Constants
{
    public static class Entry
    {
        public static class Type
        {
            public const EntryType SHORTCUT = EntryType.Shortcut;
        }
    }
}
