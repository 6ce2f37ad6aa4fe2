using System.Collections.Generic;

namespace Obnevio.Metadata.ComponentModel
{
    /// <summary>
    /// The template and field values of an entry.
    /// </summary>
    public class CommonMetadataValue
    {
        public CommonMetadataValue()
        {
            Fields = new List<KeyValuePair<string, string>>();
        }

        public string TemplateName { get; set; }
        public List<KeyValuePair<string, string>> Fields { get; private set; }
    }
}
