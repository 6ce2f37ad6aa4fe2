/*
 * Declares retention schedule upkeep by integer id, plus XML export and import. The name lookup
 * takes its id as a string.
 */
using System;

using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IRetSchedule
    {
        String GetRetScheduleNameById(String id);

        WebRetSchedule[] GetRetSchedules();

        WebRetSchedule GetRetScheduleById(Int32 id);
        
        /// <summary>
        /// This call takes the schedule first and the id second, the reverse order of the cutoff
        /// and event edit calls.
        /// </summary>
        Int32 EditRetScheduleById(WebRetSchedule webRetSchedule, Int32 id);
        
        Int32 CreateRetSchedule(WebRetSchedule webRetSchedule);
        
        void DeleteRetSchedules(Int32[] ids);

        String BuildRetScheduleXMLString(String[] ids);

        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict);
    }
}
