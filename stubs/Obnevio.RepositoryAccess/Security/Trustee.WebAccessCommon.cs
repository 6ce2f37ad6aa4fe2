// Stand-in for the repository client SDK: reading a trustee's attributes.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Trustee
    {
        /// <summary>The attributes of an account (Everyone included); empty when it has none yet.</summary>
        public static TrusteeAttributeCollection GetAttributes(AccountReference account, ISession session)
        {
            Session s = Entries.Of(session);
            string sid = account.ToSecurityIdentifier().Value;
            Dictionary<string, string> values = s.Store.Read(data =>
            {
                Dictionary<string, string> v;
                return data.TrusteeAttributes.TryGetValue(sid, out v) ? new Dictionary<string, string>(v) : new Dictionary<string, string>();
            });
            return new TrusteeAttributeCollection(s, sid, values);
        }
    }
}
