using System.Xml.Serialization;

namespace Obnevio.WebAccess.Common
{
    public class FieldChangeInfo
    {
        public int fieldId;
        public string value;
        public bool remove;
        public int fieldIndex;
        public bool removeAll;       
    }
}
