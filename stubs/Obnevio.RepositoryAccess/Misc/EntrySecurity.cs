// Stand-in for the repository client SDK: text forms of entry rights, and an entry's access control (see EntrySecurity.Rules.cs).
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public partial class EntrySecurity
    {
        static readonly EntryRights[] s_order = { EntryRights.Browse, EntryRights.Rea, EntryRights.MCn, EntryRights.ADa, EntryRights.Del, EntryRights.Ren, EntryRights.DPg, EntryRights.SAn, EntryRights.Ann, EntryRights.Red, EntryRights.WMe, EntryRights.CrD, EntryRights.CrF, EntryRights.RAc, EntryRights.WAc, EntryRights.COw, EntryRights.SRD, EntryRights.Frz, EntryRights.EvT, EntryRights.Cls };

        static readonly string[] s_names = { "Browse", "Rea", "MCn", "ADa", "Del", "Ren", "DPg", "SAn", "Ann", "Red", "WMe", "CrD", "CrF", "RAc", "WAc", "COw", "SRD", "Frz", "EvT", "Cls" };

        /// <summary>The short names of the rights held, such as "Browse, Rea, WMe".</summary>
        public static string EntryRightsToString(EntryRights rights)
        {
            var names = new List<string>();
            for (int i = 0; i < s_order.Length; i++)
                if ((rights & s_order[i]) == s_order[i])
                    names.Add(s_names[i]);
            return string.Join(", ", names);
        }
    }
}
