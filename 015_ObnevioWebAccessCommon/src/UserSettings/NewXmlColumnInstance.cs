using System;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// One column of a listing layout: its kind and code (the encoded system or recycle bin
    /// column, or the field name), its width, and its place in the sort order (0 = not sorted).
    /// </summary>
    [Serializable]
    public class NewXmlColumnInstance
    {
        public NewXmlColumnType m_nColumnType;
        public string m_strColCode;
        public int m_nWidth;
        public int m_nSortPriority;
        public bool m_bSortAscending = true;

        public NewXmlColumnInstance(NewXmlColumnType type, string colCode, int width)
        {
            m_nColumnType = type;
            m_strColCode = colCode;
            m_nWidth = width;
        }
    }
}
