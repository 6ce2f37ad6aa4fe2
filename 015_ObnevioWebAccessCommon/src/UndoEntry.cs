/*
 * Defines the record classes an undo step can hold, plus UndoContents, which pairs an UndoCommand
 * with an array of records and the UndoItemType that names their class. UndoContents is built
 * either from typed values or from an object produced by JavaScriptSerializer. In that case the
 * "type" entry chooses the record class used to convert the "items" entry.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    public class UndoEntry
    {
        public int m_id;
        public string m_data1;
        public string m_data2;
        /// <summary>
        /// The parameterless constructors let JavaScriptSerializer create these classes while it
        /// converts the items.
        /// </summary>
        public UndoEntry() {}
        /// <summary>
        /// Leaves the second data string null.
        /// </summary>
        public UndoEntry(int id, string data) : this(id, data, null) {}

        public UndoEntry(int id, string data, string data2)
        {
            m_id = id;
            m_data1 = data;
            m_data2 = data2;
        }
    }

    public class UndoPageEntry
    {
        public int docid;
        public int pageid;
        public UndoPageEntry() {}
    }

    // Need to include this here so we can deserialize the contents
    public class UndoAnnotationEntry
    {
        public int docid;
        public int pageid;
        public int annid;
        public UndoAnnotationEntry() {}
    }

    public class UndoContents
    {
        public UndoCommand m_command;
        public object [] m_items;
        public UndoItemType m_type;

        public UndoContents(UndoCommand command, object[] items, UndoItemType type)
        {
            m_command = command;
            m_items = items;
            m_type = type;
        }

        /// <summary>
        /// Enum.Parse throws on a command or type name that is not in its enum, and the dictionary
        /// lookups throw if "type" or "items" is missing.
        /// </summary>
        public UndoContents(String _command, Object srcObj)
        {
            m_command = (UndoCommand)Enum.Parse(typeof(UndoCommand), _command);
            var deserializer = new JavaScriptSerializer();
            var undoentries = deserializer.ConvertToType<Dictionary<string, Object>>(srcObj);
            string typename = deserializer.ConvertToType<string>(undoentries["type"]);

            m_type = (UndoItemType)Enum.Parse(typeof(UndoItemType), typename);

            // Only ENTRIES, PAGES and ANNOTATIONS are converted; any other type leaves m_items
            // null.
            switch (m_type)
            {
                case UndoItemType.ENTRIES:
                    UndoEntry[] entries = deserializer.ConvertToType<UndoEntry[]>(undoentries["items"]);
                    m_items = entries;
                    break;
                case UndoItemType.PAGES:
                    UndoPageEntry[] pageentries = deserializer.ConvertToType<UndoPageEntry[]>(undoentries["items"]);
                    m_items = pageentries;
                    break;
                case UndoItemType.ANNOTATIONS:
                    UndoAnnotationEntry[] annentries = deserializer.ConvertToType<UndoAnnotationEntry[]>(undoentries["items"]);
                    m_items = annentries;
                    break;
            }
        }
    }
}
