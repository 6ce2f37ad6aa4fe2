// Stand-in for System.DirectoryServices.AccountManagement (absent from Mono): lists every user or every group of the domain.
using System.Collections.Generic;
using System.DirectoryServices;

namespace System.DirectoryServices.AccountManagement
{
    public class PrincipalSearcher : IDisposable
    {
        readonly Principal m_queryFilter;

        /// <summary>Searches for principals of the kind of the filter (a UserPrincipal or a GroupPrincipal of a domain).</summary>
        public PrincipalSearcher(Principal queryFilter)
        {
            m_queryFilter = queryFilter;
        }

        /// <summary>The directory search behind this one; its settings have no effect on the stand-in.</summary>
        public object GetUnderlyingSearcher()
        {
            return new DirectorySearcher();
        }

        public IEnumerable<Principal> FindAll()
        {
            bool groups = m_queryFilter is GroupPrincipal;
            var found = m_queryFilter.Context.Query("/principals?group=" + (groups ? "true" : "false")) as object[] ?? new object[0];
            var result = new List<Principal>();
            foreach (Dictionary<string, object> principal in found)
                result.Add(Principal.FromDirectory(m_queryFilter.Context, principal));
            return result;
        }

        public void Dispose()
        {
        }
    }
}
