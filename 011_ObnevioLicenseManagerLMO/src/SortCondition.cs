/*
 * Wraps one service-side sort condition, a field name and a reverse flag. Each property reads and
 * writes straight through to the object created in the constructor and exposed by SortObject.
 */
namespace Obnevio.LicenseManager.LMO
{
    public class SortCondition
    {
        private LicenseManagerService.SortCondition m_Object;

        public string FieldName
        {
            get { return m_Object.FieldName; }
            set { m_Object.FieldName = value; }
        }

        public bool Reverse
        {
            get { return m_Object.Reverse; }
            set { m_Object.Reverse = value; }
        }

        internal LicenseManagerService.SortCondition SortObject
        {
            get { return m_Object; }
        }

        public SortCondition()
        {
            m_Object = new LicenseManagerService.SortCondition();
        }
    }
}
