/*
 * Pairs two string-keyed maps. Copying the struct shares the same dictionaries, and both fields
 * are null by default.
 */
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    public struct FieldListing
    {
        public Dictionary<string, string> FieldNames;
        public Dictionary<string, TemplateListing> TemplateMap;
    }
}
