/*
 * Serializable cutoff definition: a name, a retention type, a period, and trigger settings given
 * as ids, an action and flags.
 */
using Obnevio.RepositoryAccess.Records;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebCutoff
    {
        public int ID;
        public string Name;
        public string Description;
        public WebRetentionType Type;
        public string Period;
        public int CycyleId;
        public int TriggerLinkType; //contain TriggerLinkType type followed by TriggerLoction type
        public WebRetentionTriggerAction LinkAction;
        public int TriggerLocation;
        public int[] EventIds;
        public bool IsTriggerWithAnyEvent;
        public string DocLink;
        public string Location;
        public string Event;
        /// <summary>
        /// These arrays hold WebEvent, WebCycle, WebDocLink and WebLocation objects; WebCycle is
        /// the shape that CycleHandler fills and reads.
        /// </summary>
        public WebEvent[] Events;
        public WebCycle[] Cycles;
        public WebDocLink[] DocLinks;
        public WebLocation[] Locations;
        public int Interval;
    }
}
