/*
 * A document to send, made of raw bytes, an extension and custom fields. The extension is checked
 * against the static ValidExtensions list on every assignment, including in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DocusignIntegration
{
    //extensions supported by the connector, must be lower case without a period when specified
    public class DocumentData
    {
        private string m_extension;
        public byte[] Data;
        public static string[] ValidExtensions = new string[0];

        public string Extension
        {
            get { return m_extension; }
            set
            {
                // An empty list allows any extension. Otherwise the match is exact and
                // case-sensitive, so "PDF" is rejected when the list holds "pdf".
                if (ValidExtensions.Length > 0 && !ValidExtensions.Contains(value))
                    throw new Exception(string.Format(DSStringTable.GetString("INVALID_EXTENSION"), value));
                m_extension = value;
            }
        }

        public Dictionary<string, string> CustomFields;

        public DocumentData(byte[] data, string extension)
        {
            Data = data;
            Extension = extension;
            CustomFields = new Dictionary<string, string>();
        }
    }
}
