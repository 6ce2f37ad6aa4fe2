// Stand-in for the repository client SDK: the repository's stamps (public ones, and each user's personal ones).
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static class Stamp
    {
        /// <summary>A public stamp, or one of the session user's personal stamps.</summary>
        public static StampInfo GetInfo(int stampId, ISession session)
        {
            Session s = Entries.Of(session);
            StampRecord record = s.Store.Read(data =>
            {
                string sid = s.GetAccount(data).Sid;
                return data.Stamps.FirstOrDefault(x => x.Id == stampId && (x.OwnerSid == null || x.OwnerSid == sid));
            });
            if (record == null)
                throw new ObjectNotFoundException("Stamp " + stampId + " not found.");
            return new StampInfo(record);
        }

        public static IEnumerable<StampInfo> EnumPublicStamps(ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => data.Stamps.Where(x => x.OwnerSid == null).OrderBy(x => x.Name).Select(x => new StampInfo(x)).ToList());
        }

        internal static IEnumerable<StampInfo> EnumPersonal(Session s)
        {
            return s.Store.Read(data =>
            {
                string sid = s.GetAccount(data).Sid;
                return data.Stamps.Where(x => x.OwnerSid == sid).OrderBy(x => x.Name).Select(x => new StampInfo(x)).ToList();
            });
        }
    }
}
