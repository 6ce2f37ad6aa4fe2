// Stand-in for the repository client SDK: numbers that change whenever a kind of repository object changes.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class ChangeNumber
    {
        public enum ObjectType
        {
            Fields,
            Templates,
            Tags,
            Links,
            Volumes,
            BizProcess,
        }

        /// <summary>
        /// Fills in the current number of every kind asked for. The number is a digest of that
        /// kind's records, so it differs after any change to them.
        /// </summary>
        public static void GetChangeNumbers(Dictionary<ObjectType, long> changeNumbers, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Read(data =>
            {
                foreach (ObjectType type in changeNumbers.Keys.ToList())
                {
                    changeNumbers[type] = Digest(RecordsOf(data, type));
                }
                return 0;
            });
        }

        private static object RecordsOf(StoreData data, ObjectType type)
        {
            switch (type)
            {
                case ObjectType.Fields: return data.Fields;
                case ObjectType.Templates: return data.Templates;
                case ObjectType.Tags: return data.Tags;
                case ObjectType.Links: return data.LinkTypes;
                case ObjectType.Volumes: return data.Entries.Values.Select(e => e.VolumeName).Distinct().OrderBy(v => v);
                default: return "";
            }
        }

        private static long Digest(object records)
        {
            long hash = 17;
            foreach (char c in JsonConvert.SerializeObject(records))
            {
                hash = unchecked(hash * 31 + c);
            }
            return hash;
        }
    }
}
