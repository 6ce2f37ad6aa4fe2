// Stand-in for the repository client SDK: making user areas and reading or adding their entries.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class UserArea
    {
        /// <summary>Makes the session user's area of that name (an existing one is kept).</summary>
        public static UserAreaInfo Create(UserAreaInfo info, ISession session)
        {
            UserAreaInfo area = GetInfo(info.Name, session);
            area.Session.Store.Write(data =>
            {
                if (!data.UserAreas.ContainsKey(area.AreaKey(data)))
                    data.UserAreas[area.AreaKey(data)] = new List<int>();
            });
            return area;
        }

        /// <summary>An entry of the area; ObnevioRepositoryException 9001 when the area does not hold it.</summary>
        public static UserAreaEntryInfo GetUserAreaEntryInfo(UserAreaInfo area, int entryId, ISession session)
        {
            bool present = area.Session.Store.Read(data =>
            {
                List<int> ids;
                return data.UserAreas.TryGetValue(area.AreaKey(data), out ids) && ids.Contains(entryId);
            });
            if (!present)
                throw new ObnevioRepositoryException("The entry is not in the user area.", 9001);
            return new UserAreaEntryInfo(area, entryId);
        }

        /// <summary>Adds an entry to the end of the area.</summary>
        public static UserAreaEntryInfo CreateUserAreaEntryInfo(UserAreaInfo area, int entryId, ISession session)
        {
            area.AddEntry(entryId);
            return new UserAreaEntryInfo(area, entryId);
        }
    }
}
