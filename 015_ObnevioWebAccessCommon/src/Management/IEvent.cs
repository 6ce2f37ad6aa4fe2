/*
 * Declares event upkeep by integer id, plus XML export and import. Editing returns a String, while
 * creating returns an Int32.
 */
using System;

using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IEvent
    {
        WebEvent[] GetEvents();

        void DeleteEvents(Int32[] ids);

        WebEvent GetEventById(Int32 id);

        String EditEventById(Int32 id, WebEvent webEvent);

        Int32 CreateEvent(WebEvent webEvent);

        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict);

        String BuildEventXMLString(String[] ids);
    }
}
