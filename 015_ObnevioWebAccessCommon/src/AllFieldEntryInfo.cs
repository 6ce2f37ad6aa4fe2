/*
 * Plain data holder for an entry's template, whether that template conflicts, its template and
 * supplemental field values, and the field definitions applied.
 */
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public class AllFieldEntryInfo
    {
        public TemplateDefinition template;
        public bool isTemplateConflicted;
        public EntryFieldValue[] templateFields;
        public EntryFieldValue[] supplementalFields;
        public FieldDefinition[] appliedFieldDefinitions;
    }
}
