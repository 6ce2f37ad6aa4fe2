using System;
using System.Collections.Generic;
using System.Web;
namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// Subclasses decide how and where their state is written back to storage.
    /// </summary>
    public abstract class SerializationItem
    {
        public abstract void Serialize();
    }
    public class AutoSerializer : IDisposable
    {
        /// <summary>
        /// Marks a commit operation.
        /// </summary>
        private bool m_commit = false;
        /// <summary>
        /// List of serialization items.
        /// </summary>
        private List<SerializationItem> m_items = new List<SerializationItem>();

        /// <summary>
        /// Adds an item to be serialized.
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(SerializationItem item)
        {
            m_items.Add(item);
        }

        /// <summary>
        /// Marks storage to be commited.
        /// </summary>
        public void Commit()
        {
            m_commit = true;
        }
        /// <summary>
        /// Nothing is written unless Commit was called first, so leaving the scope early through an
        /// exception discards all registered items.
        /// </summary>
        public void Dispose()
        {
            if (m_commit)
            {
                // Items are written in the order they were added, and an item added twice is
                // written twice.
                foreach (SerializationItem item in m_items)
                {
                    item.Serialize();
                }
            }
        }
    }
}
