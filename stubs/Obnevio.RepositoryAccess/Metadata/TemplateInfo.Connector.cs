// Stand-in for the repository client SDK: where a field stands in a template.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class TemplateInfo
    {
        /// <summary>The field's position in the template (from 0), -1 when the template has no field of that name.</summary>
        public int PositionOfField(string fieldName)
        {
            return m_fields.FindIndex(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
