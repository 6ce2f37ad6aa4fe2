/*
 * Plain data record with public fields for a field id, a value, a position index and two removal
 * flags, and no behavior.
 */
using System.Xml.Serialization;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    #region AccessControl specific classes

    public class FieldChangeInfo
    {
        public int fieldId;
        public string value;
        public bool remove;
        public int fieldIndex;
        public bool removeAll;       
    }

    #endregion

}
