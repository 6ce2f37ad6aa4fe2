// Stand-in for the repository client SDK: free names for records management objects created with a unique name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess.Records
{
    internal static class RecordsNames
    {
        public static string Free(IEnumerable<string> taken, string name)
        {
            var names = new HashSet<string>(taken, StringComparer.OrdinalIgnoreCase);
            if (!names.Contains(name))
                return name;
            for (int i = 2; ; i++)
                if (!names.Contains(name + " (" + i + ")"))
                    return name + " (" + i + ")";
        }
    }
}
