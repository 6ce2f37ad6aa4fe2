using System.Collections.Concurrent;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Display formats of field values worked out so far (by field and culture), until cleared.
    /// </summary>
    public class CustomFormats
    {
        private readonly ConcurrentDictionary<string, string> m_formats = new ConcurrentDictionary<string, string>();

        public void ClearCache()
        {
            m_formats.Clear();
        }

        /// <summary>The formatter of a field that has a display format of its own; null when it has none.</summary>
        public CustomFieldFormatter GetCustomFieldFormatter(string fieldName)
        {
            string format;
            return m_formats.TryGetValue(fieldName, out format) ? new CustomFieldFormatter(format) : null;
        }
    }
}
