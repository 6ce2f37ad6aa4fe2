// Stand-in for the repository client SDK: the template tables of a query (templates, and the fields of each template).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess.Data
{
    public partial class LfCommand
    {
        /// <summary>
        /// The rows of LF.pset (pset_id, pset_name, pset_color: one a template) or LF.pset_props
        /// (pset_id, prop_id: one a field of a template); null for any other table.
        /// </summary>
        List<Dictionary<string, object>> MetadataTableRows(string table)
        {
            if (table.Equals("pset", StringComparison.OrdinalIgnoreCase))
                return m_connection.Session.Store.Read(data => data.Templates.Select(t => new Dictionary<string, object>
                {
                    { "pset_id", t.Id },
                    { "pset_name", t.Name },
                    { "pset_color", t.Color },
                }).ToList());
            if (table.Equals("pset_props", StringComparison.OrdinalIgnoreCase))
                return m_connection.Session.Store.Read(data => data.Templates.SelectMany(t => t.FieldIds.Select(f => new Dictionary<string, object>
                {
                    { "pset_id", t.Id },
                    { "prop_id", f },
                })).ToList());
            return null;
        }
    }
}
