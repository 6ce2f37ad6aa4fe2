// Stand-in for the repository client SDK: static queries of records management locations.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public static class Location
    {
        public static LocationInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new LocationInfoReader(s.Store.Read(data => RecordRules.Locations(data).Select(r => (ILocationInfo)new LocationInfo(r, s)).ToList()));
        }

        public static LocationInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new LocationInfo(RecordRules.Find(RecordRules.Locations(data), r => r.Id == id, "Location " + id), s));
        }

        public static LocationInfo GetInfo(string name, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new LocationInfo(RecordRules.Find(RecordRules.Locations(data), r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase), "Location " + name), s));
        }

        /// <summary>Creates the location; with uniqueName a taken name gets " (2)", " (3)" and so on.</summary>
        public static LocationInfo Create(LocationInfo info, bool uniqueName, ISession session)
        {
            Session s = Entries.Of(session);
            if (uniqueName)
                info.Name = s.Store.Read(data => RecordsNames.Free(RecordRules.Locations(data).Select(r => r.Name), info.Name));
            return GetInfo(info.Save(s), s);
        }
    }
}
