// Stand-in for the repository server's entry access control: one access control entry.
namespace Obnevio.RepositoryAccess.Store
{
    [System.Serializable]
    internal class AceRecord
    {
        public string Sid;
        public int Allow;
        public int Deny;
        /// <summary>Whether children inherit this entry.</summary>
        public bool Inheritable = true;
        /// <summary>Where the rule applies; a record that children do not inherit applies to its entry only.</summary>
        public EntryAccessScope Scope = EntryAccessScope.ThisEntryAndSubEntries;

        public EntryAccessScope EffectiveScope { get { return Inheritable ? Scope : EntryAccessScope.ThisEntryOnly; } }
    }
}
