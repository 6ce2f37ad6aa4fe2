/*
 * Data holder for requested metadata edits: a new template or removal of the template, plus field,
 * tag and link changes.
 */
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public class MetadataChanges
    {
        public int newTemplateId;
        public bool removeTemplate;
        public FieldChangeInfo[] fieldChanges;
        public TagChangeInfo[] tagChanges;
        public LinkChangeInfo[] linkChanges;
    }
}
