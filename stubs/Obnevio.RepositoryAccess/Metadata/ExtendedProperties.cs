// Stand-in for the repository client SDK: reading extended properties of tags, templates and fields.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    internal static class ExtendedProperties
    {
        /// <summary>
        /// One response per object ("+LF/&lt;kind&gt;/&lt;name&gt;"): status 200 with the properties it
        /// has, or 404 when it has none of them.
        /// </summary>
        public static IEnumerable<PropResponse> Get(ISession session, string kind, Func<StoreData, IEnumerable<string>> names, List<PropValue> props)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => names(data).Select(name =>
            {
                Dictionary<string, string> values;
                data.ExtendedProperties.TryGetValue(kind + "/" + name, out values);
                List<PropValue> found = props.Where(p => values != null && values.ContainsKey(p.Name))
                    .Select(p => new PropValue { Name = p.Name, Namespace = p.Namespace, Value = values[p.Name] }).ToList();
                return new PropResponse
                {
                    Href = "/" + Uri.EscapeDataString(s.Repository.Name) + "/+LF/" + kind + "/" + Uri.EscapeDataString(name),
                    PropStat = new List<PropStat> { new PropStat { Status = found.Count > 0 ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found", Props = found } },
                };
            }).ToList());
        }
    }
}
