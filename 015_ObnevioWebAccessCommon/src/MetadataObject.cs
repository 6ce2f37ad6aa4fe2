/*
 * Holds one document's metadata for web access: a template name, the template's field names,
 * supplemental field names, each field's values as a string array so a field can carry several
 * values, and tag values by tag name. The constructor starts every member empty except rowNumbers,
 * which stays null until something assigns it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public class MetadataObject
    {
        public string templateName;
        public IList<string> templateFields;
        public IList<string> supplementalFields;
        public IDictionary<string, string[]> fieldValues;
        public IDictionary<string, string> tagValues;
        public MetadataObject()
        {
            templateName = string.Empty;
            templateFields = new List<string>();
            supplementalFields = new List<string>();
            fieldValues = new Dictionary<string, string[]>();
            tagValues = new Dictionary<string, string>();
        }

        /// <summary>The row numbers of multi-value fields' values, by field name (none kept when null).</summary>
        public IDictionary<string, List<int>> rowNumbers;
    }
}
