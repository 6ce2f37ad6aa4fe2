/*
 * Reads, creates, edits, deletes, exports and imports cutoff criteria in a repository, converting
 * between the repository's CutoffCriterionInfo records and the WebCutoff shape handed to callers.
 * The methods work through the session of the repository given to the constructor, looking up
 * events, calendar cycles, link types and locations by id as each cutoff's retention type
 * requires. Export writes the referenced events, cycles, locations and link types as separate
 * groups ahead of the cutoffs, tagged with one running id counter. Import relies on that order:
 * AddXMLItems handles the referenced groups first, recording what each exported id now maps to, so
 * cutoffs read later can resolve their references.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml;

using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using EventInfo = Obnevio.RepositoryAccess.Records.EventInfo;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Handles the Service calls for creating, editing, deleting cutoffs
    /// </summary>
    public class CutoffHandler : ICutoff
    {
        /// <summary>
        /// Repository whose Session every lookup, create and save goes through; during import it is
        /// also handed to the doc link, location and cycle handlers.
        /// </summary>
        private WARepository m_repo;

        /// <summary>
        /// Internal, so instances are made only from within this assembly; the repository is kept
        /// for the handler's lifetime.
        /// </summary>
        internal CutoffHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Lists every cutoff in the repository as a display-ready WebCutoff, turning ids into
        /// readable text: the calendar cycle becomes "Code (Description)", event ids become a
        /// comma-separated name list, and a linked disposition's link type becomes "Source:Target"
        /// plus a location label. Text fields for parts that don't apply to the retention type are
        /// set to empty strings rather than left unset. Interval and LinkAction are only assigned
        /// for the types that use them.
        /// </summary>
        public WebCutoff[] GetCutoffs()
        {
            List<WebCutoff> cutoffs = new List<WebCutoff>();

            foreach (CutoffCriterionInfo cutoff in CutoffCriterion.EnumAll(m_repo.Session))
            {
                // Records not marked complete are refreshed before their fields are read, so the
                // type-specific fields below come from a fully loaded record.
                if (!cutoff.IsComplete)
                    cutoff.Refresh();

                WebCutoff webCutoff = new WebCutoff();
                webCutoff.ID = cutoff.Id;
                webCutoff.Name = cutoff.Name;
                webCutoff.Description = cutoff.Description;
                // The cast carries the numeric value across, so RetentionType and WebRetentionType
                // must keep matching values for each member; the tests below use the repository
                // enum.
                webCutoff.Type = (WebRetentionType)cutoff.RetentionType;

                if (cutoff.RetentionType == RetentionType.Interval || cutoff.RetentionType == RetentionType.IntervalAndEvent)
                {
                    webCutoff.Interval = cutoff.Interval;
                }

                if (cutoff.RetentionType == RetentionType.Time || cutoff.RetentionType == RetentionType.TimeAndEvent)
                {
                    CalendarCycleInfo calendarCycle = CalendarCycle.GetInfo(cutoff.CalendarCycleId, m_repo.Session);
                    // A cycle with code "FY" and description "Fiscal year" yields the period text
                    // "FY (Fiscal year)".
                    webCutoff.Period = calendarCycle.Code + " (" + calendarCycle.Description + ")";
                }
                else
                {
                    webCutoff.Period = "";
                }

                // Defaults so that cutoffs without events still return an empty id array and an
                // empty name text.
                webCutoff.EventIds = new Int32[0];
                webCutoff.Event = "";

                if (cutoff.RetentionType == RetentionType.Event || cutoff.RetentionType == RetentionType.TimeAndEvent
                    || cutoff.RetentionType == RetentionType.IntervalAndEvent)
                {
                    List<int> eventIds = new List<int>();
                    List<string> eventNames = new List<string>();
                    // Walks the first EventCount entries of EventIds and loads each event, so both
                    // the id and the name come from the event record itself.
                    for (int i = 0; i != cutoff.EventCount; i++)
                    {
                        EventInfo eventEntry = Event.GetInfo(cutoff.EventIds[i], m_repo.Session);
                        eventIds.Add(eventEntry.Id);
                        eventNames.Add(eventEntry.Name);
                    }

                    webCutoff.EventIds = eventIds.ToArray();
                    // Two events named "Review" and "Closed" give "Review, Closed"; an event
                    // cutoff with zero events joins an empty list and keeps the empty string.
                    webCutoff.Event = string.Join(", ", eventNames);
                }

                webCutoff.DocLink = "";
                webCutoff.Location = "";

                if (cutoff.RetentionType == RetentionType.LinkedDisposition)
                {
                    EntryLinkTypeInfo linkInfo = EntryLinkType.GetInfo(cutoff.TriggerLinkTypeId, m_repo.Session);
                    // A link type labelled "Parent" and "Child" is shown as "Parent:Child".
                    webCutoff.DocLink = linkInfo.SourceLabel + ":" + linkInfo.TargetLabel;

                    webCutoff.LinkAction = (WebRetentionTriggerAction)cutoff.TriggerAction;
                    // Only a transfer to a specified location names a stored location; DestroyAll
                    // shows the localized ANY_LOCATION text, and any other action leaves Location
                    // empty.
                    if (cutoff.TriggerAction == RetentionTriggerAction.TransferSpecifiedLocation)
                    {
                        LocationInfo location = Location.GetInfo(cutoff.TriggerLocationId, m_repo.Session);
                        webCutoff.Location = location.Name;
                    }
                    if (cutoff.TriggerAction == RetentionTriggerAction.DestroyAll)
                    {
                        webCutoff.Location = StringTable.GetString("ANY_LOCATION");
                    }
                }

                cutoffs.Add(webCutoff);
            }

            return cutoffs.ToArray();
        }

        /// <summary>
        /// Deletes each listed cutoff in turn by loading it, calling Delete and then Save; ids are
        /// handled one at a time, so if a later id fails the earlier ones have already been
        /// processed. An empty array does nothing.
        /// </summary>
        public void DeleteCutoffs(Int32[] ids)
        {
            foreach (int id in ids)
            {
                CutoffCriterionInfo cutoff = CutoffCriterion.GetInfo(id, m_repo.Session);
                cutoff.Delete();
                cutoff.Save();
            }
        }

        /// <summary>
        /// Returns one cutoff with its stored ids rather than display text (cycle id, event ids,
        /// trigger link type and location ids), together with the full lists from GetCycles,
        /// GetDocLinks, GetLocations and GetEvents, so one object carries both the cutoff's current
        /// values and all available options.
        /// </summary>
        public WebCutoff GetCutoffById(Int32 id)
        {
            WebCutoff webCutoff = new WebCutoff();

            CutoffCriterionInfo cutoff = CutoffCriterion.GetInfo(id, m_repo.Session);

            webCutoff.ID = cutoff.Id;
            webCutoff.Name = cutoff.Name;
            webCutoff.Events = new WebEvent[0];
            // A null stored description is returned as an empty string.
            webCutoff.Description = cutoff.Description == null ? "" : cutoff.Description;
            webCutoff.Type = (WebRetentionType)cutoff.RetentionType;


            // Unlike GetCutoffs, these tests compare after casting to WebRetentionType, which
            // gives the same result only while both enums share numeric values.
            if ((WebRetentionType)cutoff.RetentionType == WebRetentionType.Interval || (WebRetentionType)cutoff.RetentionType == WebRetentionType.IntervalAndEvent)
            {
                webCutoff.Interval = cutoff.Interval;
            }

            if ((WebRetentionType)cutoff.RetentionType == WebRetentionType.Time || (WebRetentionType)cutoff.RetentionType == WebRetentionType.TimeAndEvent)
            {
                // Only the cycle id is returned here; GetCutoffs resolves the same id into display
                // text instead.
                webCutoff.CycyleId = cutoff.CalendarCycleId;
            }

            // EventIds and IsTriggerWithAnyEvent are only assigned for event-based types, so for
            // other types they keep WebCutoff's defaults.
            if (cutoff.RetentionType == RetentionType.Event || cutoff.RetentionType == RetentionType.TimeAndEvent || cutoff.RetentionType == RetentionType.IntervalAndEvent)
            {
                List<int> eventReferences = new List<int>();

                for (int i = 0; i != cutoff.EventCount; i++)
                {                  
                    // Each id is loaded through Event.GetInfo and the loaded record's Id is
                    // stored, so the returned ids are those of existing event records.
                    eventReferences.Add(Event.GetInfo(cutoff.EventIds[i], m_repo.Session).Id);
                }

                webCutoff.EventIds = eventReferences.ToArray();
                webCutoff.IsTriggerWithAnyEvent = cutoff.IsEligibleByAnyEvent;
            }

            if ((WebRetentionType)cutoff.RetentionType == WebRetentionType.LinkedDisposition)
            {
                // All three trigger values are copied as stored, including the location id when
                // the action doesn't use a location.
                webCutoff.TriggerLinkType = cutoff.TriggerLinkTypeId;                
                webCutoff.LinkAction = (WebRetentionTriggerAction)cutoff.TriggerAction;                                             
                webCutoff.TriggerLocation = cutoff.TriggerLocationId;                
            }

            //cycles
            webCutoff.Cycles = GetCycles();
            webCutoff.DocLinks = GetDocLinks();
            webCutoff.Locations = GetLocations();
            // Replaces the empty Events array set at the top with every event in the repository.
            webCutoff.Events = GetEvents();
            
            return webCutoff;
        }

        /// <summary>
        /// This method is for getting a list of the events and cycles that exist in the repo
        /// </summary>
        public WebCutoff GetCutoffInformation()
        {
            // Besides events and cycles, the result also carries all link types and locations; no
            // cutoff fields are filled, so ID, Name and the rest keep WebCutoff's defaults.
            WebCutoff webCutoff = new WebCutoff();

            webCutoff.Cycles = GetCycles();
            webCutoff.DocLinks = GetDocLinks();
            webCutoff.Locations = GetLocations();
            webCutoff.Events = GetEvents();

            return webCutoff;
        }

        /// <summary>
        /// Lists every calendar cycle with its id, code and description.
        /// </summary>
        private WebCycle[] GetCycles()
        {
            List<WebCycle> cycles = new List<WebCycle>();

            foreach (CalendarCycleInfo cycle in CalendarCycle.EnumAll(m_repo.Session))
            {
                // Incomplete cycle records are refreshed before their code and description are
                // read; here Refresh is called with true, unlike the parameterless call in
                // GetCutoffs.
                if (!cycle.IsComplete)
                    cycle.Refresh(true);

                WebCycle webCycle = new WebCycle();
                webCycle.ID = cycle.Id;
                webCycle.Code = cycle.Code;
                webCycle.Description = cycle.Description;

                cycles.Add(webCycle);
            }

            return cycles.ToArray();
        }

        /// <summary>
        /// Lists every entry link type with its id and both labels; the same two labels are what
        /// GetCutoffs joins into "Source:Target" and what export uses to recognise duplicate link
        /// types.
        /// </summary>
        private WebDocLink[] GetDocLinks()
        {
            var docLinks = new List<WebDocLink>();

            foreach (EntryLinkTypeInfo entryLink in EntryLinkType.EnumAll(m_repo.Session))
            {
                var webDocLink = new WebDocLink();
                webDocLink.ID = entryLink.Id;
                webDocLink.SourceLabel = entryLink.SourceLabel;
                webDocLink.TargetLabel = entryLink.TargetLabel;

                docLinks.Add(webDocLink);
            }
            return docLinks.ToArray();
        }

        /// <summary>
        /// Lists locations with their id and name, leaving out the location with id 1.
        /// </summary>
        private WebLocation[] GetLocations()
        {
            var locations = new List<WebLocation>();

            foreach (LocationInfo location in Location.EnumAll(m_repo.Session))
            {
                LocationInfo info = location;

                // Skip the Unassigned location
                if (info.Id == 1)
                    continue;

                var webLocation = new WebLocation();
                webLocation.ID = info.Id;
                webLocation.Name = info.Name;

                locations.Add(webLocation);
            }

            return locations.ToArray();
        }

        private WebEvent[] GetEvents()
        {

            var webEvents = new List<WebEvent>();

            // Lists every event by id and name with no filtering.
            foreach (EventInfo eventInfo in Event.EnumAll(m_repo.Session))
            {
                EventInfo info = eventInfo;

                webEvents.Add(
                new WebEvent
                {
                    ID = info.Id,
                    Name = info.Name
                });
            }
            
            return webEvents.ToArray();
        }

        /// <summary>
        /// Overwrites an existing cutoff with the values in webCutoff, saves it and returns its id.
        /// Name, description and type are always replaced; the type-specific fields are only
        /// written for the new type, so values belonging to other types stay as they were in the
        /// stored record.
        /// </summary>
        public Int32 EditCutoffById(Int32 id, WebCutoff webCutoff)
        {
            CutoffCriterionInfo cutoffInfo = CutoffCriterion.GetInfo(id, m_repo.Session);
            cutoffInfo.Name = webCutoff.Name;
            // A null description from the caller is stored as an empty string.
            cutoffInfo.Description = webCutoff.Description ?? "";
            cutoffInfo.RetentionType = (RetentionType)webCutoff.Type;

            if (webCutoff.Type == WebRetentionType.Interval || webCutoff.Type == WebRetentionType.IntervalAndEvent)
            {
                cutoffInfo.Interval = webCutoff.Interval;
            }

            if (webCutoff.Type == WebRetentionType.Time || webCutoff.Type == WebRetentionType.TimeAndEvent)
            {
                cutoffInfo.CalendarCycleId = webCutoff.CycyleId;
            }

            if (webCutoff.Type == WebRetentionType.Event || webCutoff.Type == WebRetentionType.TimeAndEvent || webCutoff.Type == WebRetentionType.IntervalAndEvent)
            {
                // The event list is cleared before the incoming ids are added, so stored [1, 2]
                // with incoming [2, 3] ends as [2, 3] rather than a merge.
                cutoffInfo.ClearEvents();
                foreach (int eventId in webCutoff.EventIds)
                {
                    cutoffInfo.AddEvent(eventId);
                    
                }
                cutoffInfo.IsEligibleByAnyEvent = webCutoff.IsTriggerWithAnyEvent;
            }

            if (webCutoff.Type == WebRetentionType.LinkedDisposition)
            {
                    // A link type id of zero or less keeps the previously stored link type.
                    if (webCutoff.TriggerLinkType > 0)
                    {
                        cutoffInfo.TriggerLinkTypeId = webCutoff.TriggerLinkType;
                    }
                    cutoffInfo.TriggerAction = (RetentionTriggerAction)webCutoff.LinkAction;
                    // The location is only replaced for a transfer to a specified location and
                    // only when a positive id is given; other actions keep whatever location id
                    // was stored.
                    if (cutoffInfo.TriggerAction == RetentionTriggerAction.TransferSpecifiedLocation)
                    {
                        if (webCutoff.TriggerLocation > 0)
                        {
                            cutoffInfo.TriggerLocationId = webCutoff.TriggerLocation;
                        }
                    }
            }

            cutoffInfo.Save();
            return cutoffInfo.Id;
        }

        /// <summary>
        /// Builds a new cutoff from webCutoff, saves it and returns cutoffInfo.Id read after Save.
        /// Only fields belonging to the chosen type are set, as in EditCutoffById, except for how
        /// the trigger location is chosen.
        /// </summary>
        public Int32 CreateCutoff(WebCutoff webCutoff)
        {
            CutoffCriterionInfo cutoffInfo = new CutoffCriterionInfo(m_repo.Session);
            cutoffInfo.Name = webCutoff.Name;
            cutoffInfo.Description = webCutoff.Description ?? "";
            cutoffInfo.RetentionType = (RetentionType)webCutoff.Type;

            if (webCutoff.Type == WebRetentionType.Interval || webCutoff.Type == WebRetentionType.IntervalAndEvent)
            {
                cutoffInfo.Interval = webCutoff.Interval;
            }

            if (webCutoff.Type == WebRetentionType.Time || webCutoff.Type == WebRetentionType.TimeAndEvent)
            {
                cutoffInfo.CalendarCycleId = webCutoff.CycyleId;
            }

            if (webCutoff.Type == WebRetentionType.Event || webCutoff.Type == WebRetentionType.TimeAndEvent || webCutoff.Type == WebRetentionType.IntervalAndEvent)
            {
                // No ClearEvents call is made because the record is new; each id in EventIds is
                // added as given.
                foreach (int eventId in webCutoff.EventIds)
                {
                    cutoffInfo.AddEvent(eventId);
                }
                cutoffInfo.IsEligibleByAnyEvent = webCutoff.IsTriggerWithAnyEvent;
            }

            if (webCutoff.Type == WebRetentionType.LinkedDisposition)
            {
                    // Zero or a negative link type id leaves the link type unset on the new
                    // record.
                    if (webCutoff.TriggerLinkType > 0)
                    {
                        cutoffInfo.TriggerLinkTypeId = webCutoff.TriggerLinkType;
                    }
                    cutoffInfo.TriggerAction = (RetentionTriggerAction)webCutoff.LinkAction;
                    // Unlike EditCutoffById, a location is recorded for any action other than
                    // DestroyAll and the zero value, so actions other than
                    // TransferSpecifiedLocation can also store a positive location id.
                    if (cutoffInfo.TriggerAction != RetentionTriggerAction.DestroyAll && cutoffInfo.TriggerAction != 0)
                    {
                        if (webCutoff.TriggerLocation > 0)
                        {
                            cutoffInfo.TriggerLocationId = webCutoff.TriggerLocation;
                        }
                    }
            }
            cutoffInfo.Save();
            return cutoffInfo.Id;
        }

        /// <summary>
        /// Exports the given cutoffs, by id, as an XML document string. Every emitted id comes from
        /// one counter, so each is distinct within the document: a cutoff takes the next number,
        /// and an event, cycle, location or link type takes the next number the first time it is
        /// met and is referenced by that number from later cutoffs. For example, a TimeAndEvent
        /// cutoff with events X and Y and cycle C gets coff id 1, events 2 and 3 and cycle 4; a
        /// second cutoff using X then gets id 5 and eventid 2.
        /// </summary>
        public string BuildCutoffXMLString(string[] ids)
        {
            //Create a unique id because they have to be unique in the XML template
            int uniqueId = 1;

            //create a dictionary of IDs to see which transactions are included to prevent duplication
            //the dictionaries have a string key because the information (name, code) is the key for each element, this way we can make sure we have 
            //no duplicates

            Dictionary<string, int> eventIDDict = new Dictionary<string, int>(); //The key is event name, value is id
            // Because the keys are names or label pairs, items are de-duplicated by name rather
            // than by repository id: two distinct records with the same name share one exported
            // element.
            Dictionary<string, int> cycleIDDict = new Dictionary<string, int>(); //The key is code name, value is id
            Dictionary<KeyValuePair<string, string>, int> linkIDDict = new Dictionary<KeyValuePair<string, string>, int>(); //The key is source and target label, value is id
            Dictionary<string, int> locationIDDict = new Dictionary<string, int>();//The key is location name, value is id

            //Set up the XML Doc
            XmlDocument document = new XmlDocument();
            // The declaration node is appended first because it must come before the root element
            // in the document.
            XmlNode dec = document.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty);  //add a dec
            document.AppendChild(dec);

            // The file version of the running assembly becomes the app attribute on the root and
            // on every group element.
            string versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            //root notes
            XmlElement repository = document.CreateElement("repository");
            // The root carries the namespace attribute, format version 1.1 and the app version;
            // the same three attributes are repeated on each group element.
            repository.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
            repository.SetAttribute("version", "1.1");
            repository.SetAttribute("app", versionInfo);
            document.AppendChild(repository);

            //the Cutoffs elements
            XmlElement coffsElement = document.CreateElement("coffs");
            // The coffs group gets no onconflict attribute; AddXMLItems treats any root child
            // without one as a cutoff group and applies the caller's conflict setting to it.
            coffsElement.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
            coffsElement.SetAttribute("version", "1.1");
            coffsElement.SetAttribute("app", versionInfo);
            //add each cutoff
            foreach (string id in ids)
            {
                // Each id string goes through int.Parse, which throws FormatException for text
                // that isn't an integer.
                CutoffCriterionInfo webCutoff = CutoffCriterion.GetInfo(int.Parse(id), m_repo.Session);
                //</cutoff> element
                XmlElement cutoffElement = document.CreateElement("coff");
                // The post-increment writes the current counter and then advances it, so any items
                // this cutoff references get later numbers.
                cutoffElement.SetAttribute("id", (uniqueId++).ToString());
                cutoffElement.SetAttribute("name", webCutoff.Name);
                cutoffElement.SetAttribute("descrip", webCutoff.Description);
                //cutofftype and type
                string cuffType = string.Empty;

                // One letter per retention type; AddCutoffXMLItems maps the same letters back. A
                // type not listed here leaves cofftype empty, and the importer skips elements with
                // an empty cofftype.
                switch (webCutoff.RetentionType)
                {
                    case RetentionType.Time:
                        cuffType = "T";
                        break;
                    case RetentionType.Event:
                        cuffType = "E";
                        break;
                    case RetentionType.TimeAndEvent:
                        cuffType = "N";
                        break;
                    case RetentionType.Permanent:
                        cuffType = "S";
                        break;
                    case RetentionType.LinkedDisposition:
                        cuffType = "L";
                        break;
                    case RetentionType.Interval:
                        cuffType = "I";
                        break;
                    case RetentionType.IntervalAndEvent:
                        cuffType = "R";
                        break;
                }
                cutoffElement.SetAttribute("cofftype", cuffType);

                //anyevent
                cutoffElement.SetAttribute("anyevent", webCutoff.IsEligibleByAnyEvent ? "1" : "0");

                if (webCutoff.RetentionType == RetentionType.Interval || webCutoff.RetentionType == RetentionType.IntervalAndEvent)
                {
                    // The interval is written only for interval types, using int.ToString.
                    cutoffElement.SetAttribute("interval", webCutoff.Interval.ToString());
                }

                // The coff element is attached to coffs now; its coffevent children and its cycle,
                // location and link attributes are added afterwards to the same element object.
                coffsElement.AppendChild(cutoffElement);
                //event type
                if (webCutoff.RetentionType == RetentionType.Event || webCutoff.RetentionType == RetentionType.TimeAndEvent || webCutoff.RetentionType == RetentionType.IntervalAndEvent)
                {
                    // A new events group is made for each cutoff that has events and holds only
                    // events not already exported; a cutoff whose events were all seen before
                    // still adds an events group with no event children.
                    if (webCutoff.EventIds.Count()>0)
                    {
                        //<events> trigger elements
                        XmlElement eventsElement = document.CreateElement("events");
                        eventsElement.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                        eventsElement.SetAttribute("version", "1.1");
                        eventsElement.SetAttribute("app", versionInfo);
                        // "CO" makes the importer reuse an existing event with the same name and
                        // description and create one otherwise.
                        eventsElement.SetAttribute("onconflict", "CO");
                        foreach (int eventId in webCutoff.EventIds)
                        {
                            EventInfo webEvent = Event.GetInfo(eventId, m_repo.Session);
                            // Events are matched by name, so the first event exported under a name
                            // fixes the id every later cutoff uses for that name.
                            bool alreadyIncluded = eventIDDict.ContainsKey(webEvent.Name);
                            //Add a <coffevent> element to the <coff> element
                            XmlElement coffeventElement = document.CreateElement("coffevent");
                            if (!alreadyIncluded)
                            {
                                // For a new event the reference takes the counter's current value,
                                // which the event element below then claims with uniqueId++, so
                                // both carry the same number.
                                coffeventElement.SetAttribute("eventid", uniqueId.ToString());
                            }
                            else
                            {
                                coffeventElement.SetAttribute("eventid", eventIDDict[webEvent.Name].ToString());
                            }
                            cutoffElement.AppendChild(coffeventElement);
                            if (!alreadyIncluded) //Add the event to the events elements, only if it wasn't already included in the dict
                            {
                                eventIDDict[webEvent.Name] = uniqueId;
                                //Create a <event> element to the <events> element
                                XmlElement eventElement = document.CreateElement("event");
                                eventElement.SetAttribute("id", (uniqueId++).ToString());
                                eventElement.SetAttribute("name", webEvent.Name);
                                eventElement.SetAttribute("descrip", webEvent.Description);
                                eventsElement.AppendChild(eventElement);
                            }
                        }
                        // Groups are appended to the root as they are built, ahead of coffs, which
                        // is only added at the end.
                        repository.AppendChild(eventsElement);
                    }
                }

                // A cycles group is built for each time-based cutoff but appended to the root only
                // when its cycle code hasn't been exported yet; otherwise the cutoff just
                // references the earlier id.
                if (webCutoff.RetentionType == RetentionType.Time || webCutoff.RetentionType == RetentionType.TimeAndEvent)
                {
                    //<cyles>
                    XmlElement cyclesElement = document.CreateElement("cycles");
                    cyclesElement.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                    cyclesElement.SetAttribute("version", "1.1");
                    cyclesElement.SetAttribute("app", versionInfo);
                    cyclesElement.SetAttribute("onconflict", "CO");

                    // The cutoff's cycle is matched by code, so two cycles with the same code
                    // share one exported element.
                    CalendarCycleInfo webCycle = CalendarCycle.GetInfo(webCutoff.CalendarCycleId, m_repo.Session);
                    bool cycleAlreadyIncluded = cycleIDDict.ContainsKey(webCycle.Code);

                    if (!cycleAlreadyIncluded)
                    {
                        cutoffElement.SetAttribute("cycle", uniqueId.ToString());
                    }
                    else
                    {
                        cutoffElement.SetAttribute("cycle", cycleIDDict[webCycle.Code].ToString());
                    }

                    if (!cycleAlreadyIncluded)
                    {
                        cycleIDDict[webCycle.Code] = uniqueId;
                        //Add the cycle to the cycles element, if it wasn't already included
                        //<cycle>
                        XmlElement cycleElement = document.CreateElement("cycle");
                        cycleElement.SetAttribute("id", (uniqueId++).ToString());
                        cycleElement.SetAttribute("name", webCycle.Code);
                        cycleElement.SetAttribute("descrip", webCycle.Description ?? string.Empty);
                        cycleElement.SetAttribute("cycletype", webCycle.CalendarCycleType == CalendarCycleType.Monthly ? "M" : "D"); //D for the Daily, which will currently not be used
                        //<cm> elements to populate it
                        for (int i = 0; i != webCycle.ItemCount; i++)
                        {
                            XmlElement cmElement = document.CreateElement("cm");
                            // Monthly cycles write each item's Month as an integer ordinal, and
                            // other cycles write the item's DayOfWeek cast to int.
                            if (webCycle.CalendarCycleType == CalendarCycleType.Monthly)
                            {
                                cmElement.SetAttribute("ordinal", ((int)webCycle[i].Month).ToString());
                            }
                            else
                            {
                                cmElement.SetAttribute("ordinal", ((int)webCycle[i].DayOfWeek).ToString());
                            }
                            cmElement.SetAttribute("descrip", webCycle[i].Description);
                            cycleElement.AppendChild(cmElement);
                        }
                        cyclesElement.AppendChild(cycleElement);
                        // A cycles group appended here holds exactly one cycle element.
                        repository.AppendChild(cyclesElement);
                    }
                }


                if (webCutoff.RetentionType == RetentionType.LinkedDisposition)
                {
                    // Both group elements are built for every linked-disposition cutoff, but each
                    // is appended to the root only when it receives a new child.
                    XmlElement locationsElement = document.CreateElement("locations");
                    locationsElement.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                    locationsElement.SetAttribute("version", "1.1");
                    locationsElement.SetAttribute("app", versionInfo);
                    locationsElement.SetAttribute("onconflict", "CO");

                    XmlElement docrelsElement = document.CreateElement("docrels");
                    docrelsElement.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                    docrelsElement.SetAttribute("version", "1.1");
                    docrelsElement.SetAttribute("app", versionInfo);
                    docrelsElement.SetAttribute("onconflict", "CO");

                    //Action
                    string triggerDispAction = webCutoff.TriggerAction == RetentionTriggerAction.TransferSpecifiedLocation ? "X" :
                        (webCutoff.TriggerAction == RetentionTriggerAction.DestroyAll ? "A" : "F");

                    // TransferSpecifiedLocation is written as X, DestroyAll as A and every other
                    // action as F; the importer reads X and A back and treats any other letter as
                    // ForwardToDestinationLocation.
                    cutoffElement.SetAttribute("triggerdispact", triggerDispAction);

                    // A location is only needed for TransferSpecifiedLocation
                    if (webCutoff.TriggerAction == RetentionTriggerAction.TransferSpecifiedLocation)
                    {
                        // Locations are de-duplicated by name; a newly exported location carries
                        // its contact fields, with a null description written as an empty string.
                        LocationInfo webLocation = Location.GetInfo(webCutoff.TriggerLocationId, m_repo.Session);
                        bool locationAlreadyIncluded = locationIDDict.ContainsKey(webLocation.Name);

                        //Reference the location from the <coff> element
                        if (!locationAlreadyIncluded)
                        {
                            cutoffElement.SetAttribute("triggerlocid", uniqueId.ToString());
                        }
                        else
                        {
                            cutoffElement.SetAttribute("triggerlocid", locationIDDict[webLocation.Name].ToString());
                        }

                        if (!locationAlreadyIncluded)
                        {
                            locationIDDict[webLocation.Name] = uniqueId;
                            //</location> element
                            XmlElement locationElement = document.CreateElement("location");
                            locationElement.SetAttribute("id", (uniqueId++).ToString());
                            locationElement.SetAttribute("name", webLocation.Name);
                            locationElement.SetAttribute("address", webLocation.Address);
                            locationElement.SetAttribute("email1", webLocation.Email1);
                            locationElement.SetAttribute("email2", webLocation.Email2);
                            locationElement.SetAttribute("phone1", webLocation.Phone1);
                            locationElement.SetAttribute("phone2", webLocation.Phone2);
                            locationElement.SetAttribute("contact1", webLocation.Contact1);
                            locationElement.SetAttribute("contact2", webLocation.Contact2);
                            locationElement.SetAttribute("descrip", webLocation.Description ?? string.Empty);
                            locationsElement.AppendChild(locationElement);

                            repository.AppendChild(locationsElement);
                        }
                    }


                    // The link type is exported for every linked-disposition cutoff, whatever its
                    // action.
                    EntryLinkTypeInfo webLink = EntryLinkType.GetInfo(webCutoff.TriggerLinkTypeId, m_repo.Session);
                    // Link types are keyed by both labels together, so ("Parent", "Child") and
                    // ("Parent", "Attachment") are separate entries, while two link types with
                    // identical labels share one docrel.
                    KeyValuePair<string, string> link = new KeyValuePair<string, string>(webLink.SourceLabel, webLink.TargetLabel);
                    bool linkAlreadyIncluded = linkIDDict.ContainsKey(link);

                    //Reference the document link from the <coff> element
                    if (!linkAlreadyIncluded)
                    {
                        cutoffElement.SetAttribute("triggerlinkid", uniqueId.ToString());
                    }
                    else
                    {
                        cutoffElement.SetAttribute("triggerlinkid", linkIDDict[link].ToString());
                    }

                    if (!linkAlreadyIncluded)
                    {
                        linkIDDict[link] = uniqueId;
                        //Create the <docrel> element
                        XmlElement linkElement = document.CreateElement("docrel");
                        linkElement.SetAttribute("id", (uniqueId++).ToString());
                        linkElement.SetAttribute("source", webLink.SourceLabel);
                        linkElement.SetAttribute("target", webLink.TargetLabel);
                        linkElement.SetAttribute("description", webLink.Description ?? string.Empty);
                        docrelsElement.AppendChild(linkElement);
                        repository.AppendChild(docrelsElement);
                    }  
                }
            }
            
            // Appending coffs last puts every referenced group before the cutoffs, which is the
            // order AddXMLItems needs to resolve the cutoffs' references.
            repository.AppendChild(coffsElement);
            // The whole document, declaration included, is returned as one string.
            return document.OuterXml;
        }



        #region Importing

        /// <summary>
        /// Imports the events of one events group and records, under each element's id attribute,
        /// the event record that id now stands for, so cutoffs read later can find it in
        /// inputedEvents. Elements without a name are ignored. AlwaysCreate always creates;
        /// NotExistCreate reuses an event with the same name and description and creates one
        /// otherwise; UpdateCreate updates an event found by name or creates it if none is found;
        /// Update only updates and skips names it can't find.
        /// </summary>
        public void AddEventXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedEvents)
        {
            XmlAttribute att = null;

            foreach (XmlElement childEle in nodeList)
            {
                string name = childEle.GetAttribute("name");
                if (!string.IsNullOrEmpty(name))
                {
                    string descrip = string.Empty;
                    if ((att = childEle.GetAttributeNode("descrip")) != null)
                    {
                        // An empty descrip value keeps the empty-string default, the same as a
                        // missing attribute.
                        if (att.Value.Length > 0) descrip = att.Value;
                    }

                    EventInfo eventInfo = null;
                    var existingEventMatches = false;
                    try
                    {
                        // A lookup by name that throws is swallowed, leaving eventInfo null, which
                        // the branches below treat as no existing event.
                        eventInfo = Event.GetInfo(name, m_repo.Session);

                        // An existing event counts as a match only when its description equals the
                        // imported one exactly; "Closed" with an empty description against
                        // "Closed" with "Final" is not a match.
                        if (descrip == eventInfo.Description)
                        {
                            existingEventMatches = true;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // For example, NotExistCreate with an existing "Closed" whose description
                    // differs takes this create branch, while Update never does.
                    if ((existingEventMatches == false && (conflict == ConflictResolution.AlwaysCreate || conflict == ConflictResolution.NotExistCreate)) || 
                        (conflict == ConflictResolution.AlwaysCreate || (conflict == ConflictResolution.UpdateCreate && eventInfo == null)))
                    {
                        eventInfo = new EventInfo();
                        eventInfo.Name = name;
                        eventInfo.Description = descrip;
                        eventInfo = Event.Create(eventInfo, true, m_repo.Session);

                        if ((att = childEle.GetAttributeNode("id")) != null)
                        {
                            // The record returned by Event.Create is stored, so later references
                            // use its repository id rather than the exported one.
                            inputedEvents[att.Value] = eventInfo;
                        }
                    }
                    else if ((conflict == ConflictResolution.UpdateCreate || conflict == ConflictResolution.Update) && eventInfo != null)
                    {
                        // An explicit descrip attribute, even an empty one, overwrites the
                        // description; without the attribute the description is left as it is and
                        // the record is still saved.
                        if ((att = childEle.GetAttributeNode("descrip")) != null)
                        {
                            eventInfo.Description = descrip;
                        }
                        eventInfo.Save();
                         
                        if ((att = childEle.GetAttributeNode("id")) != null)
                        {
                            inputedEvents[att.Value] = eventInfo;
                        }
                        

                    }
                    else if ((att = childEle.GetAttributeNode("id")) != null && eventInfo != null && conflict != ConflictResolution.Update)
                    {
                        // Reached when NotExistCreate finds an event with the same name and
                        // description: the existing record is mapped instead of creating another.
                        if ((att = childEle.GetAttributeNode("id")) != null)
                        {
                            inputedEvents[att.Value] = eventInfo;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Imports a whole export. Each child element with an onconflict attribute is a group of
        /// referenced items (docrels, locations, cycles or events) passed to the matching handler
        /// with its own conflict setting; each child without one is a cutoff group handled with the
        /// caller's conflict. The four dictionaries are shared across all groups, so cutoffs must
        /// come after the groups they reference, as BuildCutoffXMLString writes them. Returns the
        /// id of the first cutoff created or updated, or an empty string.
        /// </summary>
        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict)
        {
            Dictionary<string, object> inputedEvents = new Dictionary<string, object>();
            //Constantly updated a <Id, Object > that represent the newly create Object that contains the updated/new ID in the current repository
            Dictionary<string, object> inputedDocLinks = new Dictionary<string, object>();
            Dictionary<string, object> inputedLocations = new Dictionary<string, object>();
            Dictionary<string, object> inputedCyles = new Dictionary<string, object>();

            XmlAttribute att = null;
            // The handlers are built on the same repository, so every group imports through the
            // same session.
            DocLinkHandler dlHandler = new DocLinkHandler(m_repo);
            LocationHandler locationHandler = new LocationHandler(m_repo);
            CycleHandler cycleHandler = new CycleHandler(m_repo);

            string firstCreatedCutoffId = "";
            string tempCutoffID = "";

            //Each xml element will have an onconflict attribute that should be parsed for what to do if the cutoff matching the one in the document already exists
            foreach (XmlElement rootElement in nodeList)
            {
                if ((att = rootElement.GetAttributeNode("onconflict")) != null)
                {
                    // CO maps to NotExistCreate, CN to AlwaysCreate, UO to Update and UC to
                    // UpdateCreate; any other value falls back to NotExistCreate.
                    ConflictResolution conflictRes = ConflictResolution.NotExistCreate;
                    switch (att.Value)
                    {
                        case "CO":
                            conflictRes = ConflictResolution.NotExistCreate;
                            break;
                        case "CN":
                            conflictRes = ConflictResolution.AlwaysCreate;
                            break;
                        case "UO":
                            conflictRes = ConflictResolution.Update;
                            break;
                        case "UC":
                            conflictRes = ConflictResolution.UpdateCreate;
                            break;
                    }

                    // Group names are matched exactly; an element with an onconflict attribute but
                    // an unknown name is ignored.
                    switch (rootElement.Name)
                    {
                        case "docrels":
                            dlHandler.AddXMLItems(rootElement.ChildNodes, conflictRes, inputedDocLinks);
                            break;
                        case "locations":
                            locationHandler.AddXMLItems(rootElement.ChildNodes, conflictRes, inputedLocations);
                            break;
                        case "cycles":
                            cycleHandler.AddXMLItems(rootElement.ChildNodes, conflictRes, inputedCyles);
                            break;
                        case "events":
                            AddEventXMLItems(rootElement.ChildNodes, conflictRes, inputedEvents);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    tempCutoffID = AddCutoffXMLItems(rootElement.ChildNodes, conflict, inputedDocLinks, inputedEvents, inputedLocations, inputedCyles);
                    // The first non-empty result from a cutoff group is kept, and ids from later
                    // groups are discarded.
                    if (firstCreatedCutoffId.Length == 0)
                    {
                        firstCreatedCutoffId = tempCutoffID;
                    }
                }
            }

            return firstCreatedCutoffId;
        }

        /// <summary>
        /// Imports the coff elements of one cutoff group and returns the id of the first cutoff
        /// created or updated. Each element needs a name and a known cofftype letter. Its
        /// references are resolved through the id dictionaries filled by earlier groups. It is then
        /// compared with any existing cutoff of the same name to decide, under the conflict
        /// setting, whether to create a new cutoff, update the existing one or skip it.
        /// </summary>
        private string AddCutoffXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedDocLinks, Dictionary<string, object> inputedEvents, Dictionary<string, object> inputedLocations, Dictionary<string, object> inputedCycles)
        {
            string firstCreatedCutoffID = "";

            foreach (XmlElement transaction in nodeList)
            {
                // GetAttribute returns an empty string for an absent attribute, so elements
                // missing either name or cofftype are skipped.
                if (!transaction.GetAttribute("name").Equals(string.Empty) && !transaction.GetAttribute("cofftype").Equals(string.Empty))
                {
                    // pull out the general attributes
                    string descrip = string.Empty;
                    string intervalStr = string.Empty;
                    RetentionType retenType;
                    bool anyEventRequired = false;
                    EntryLinkTypeInfo docLink = null;
                    LocationInfo location = null;
                    // Forward is the action used when no triggerdispact attribute is present.
                    RetentionTriggerAction retentionDispAction = RetentionTriggerAction.ForwardToDestinationLocation;
                    // Holds the exported cycle reference as text, used as the key into
                    // inputedCycles.
                    string cycleId = string.Empty;
                    List<string> events = new List<string>();

                    XmlAttribute att;

                    if ((att = transaction.GetAttributeNode("descrip")) != null)
                    {
                        descrip = att.Value;
                    }

                    if ((att = transaction.GetAttributeNode("cycle")) != null)
                    {
                        cycleId = att.Value;
                    }

                    // Get the retention type
                    var retentionString = transaction.GetAttribute("cofftype");

                    // Letters compare case-insensitively, and an element whose cofftype is none of
                    // the seven letters is skipped without error.
                    if (retentionString.Equals("N", System.StringComparison.InvariantCultureIgnoreCase) || retentionString.Equals("T", System.StringComparison.InvariantCultureIgnoreCase) || retentionString.Equals("E", System.StringComparison.InvariantCultureIgnoreCase) ||
                        retentionString.Equals("S", System.StringComparison.InvariantCultureIgnoreCase) || retentionString.Equals("L", System.StringComparison.InvariantCultureIgnoreCase) || retentionString.Equals("I", System.StringComparison.InvariantCultureIgnoreCase) || retentionString.Equals("R", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (retentionString.Equals("E", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            retenType = RetentionType.Event;
                        }
                        else if (retentionString.Equals("T", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            retenType = RetentionType.Time;
                        }
                        else if (retentionString.Equals("N", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            retenType = RetentionType.TimeAndEvent;
                        }
                        else if (retentionString.Equals("S", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            retenType = RetentionType.Permanent;
                        }
                        else if (retentionString.Equals("L", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            retenType = RetentionType.LinkedDisposition;
                        }
                        else if (retentionString.Equals("I", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            retenType = RetentionType.Interval;
                        }
                        else
                        {
                            retenType = RetentionType.IntervalAndEvent;
                        }

                        switch (retenType)
                        {
                            case RetentionType.Event:
                            case RetentionType.TimeAndEvent:
                            case RetentionType.IntervalAndEvent:
                                // Now find out the events to associate with the cutoff
                                foreach (XmlNode childNode in transaction.ChildNodes)
                                {
                                    if (childNode.Name == "coffevent")
                                    {
                                        XmlAttribute refId = childNode.Attributes["eventid"];
                                        if (refId != null)
                                        {
                                            // Event references missing from inputedEvents, such as
                                            // events an Update group did not find, are dropped
                                            // silently; the list keeps event names rather than
                                            // ids.
                                            if (inputedEvents.ContainsKey(refId.Value))
                                            {
                                                EventInfo eventInfo = (EventInfo)inputedEvents[refId.Value];
                                                events.Add(eventInfo.Name);
                                            }
                                        }
                                    }
                                }

                                if ((att = transaction.GetAttributeNode("anyevent")) != null)
                                {
                                    // Any anyevent value other than "0" counts as true, for
                                    // example "1" or "yes".
                                    anyEventRequired = att.Value == "0" ? false : true;
                                }
                                break;

                            default:
                                break;

                        }



                        // A Time or TimeAndEvent cutoff without a cycle is skipped
                        if ((retenType == RetentionType.Time || retenType == RetentionType.TimeAndEvent) && cycleId == "0")
                        {
                            // Only the literal "0" triggers the skip; a missing cycle attribute
                            // leaves cycleId empty and the cutoff carries on.
                            continue;
                        }

                        if (retenType == RetentionType.LinkedDisposition)
                        {
                            // The dictionary indexer is used directly, so a triggerlinkid or
                            // triggerlocid on the element must have been recorded by an earlier
                            // docrels or locations group; an unrecorded key makes Dictionary throw
                            // KeyNotFoundException, which this method does not catch.
                            XmlAttribute reference = transaction.GetAttributeNode("triggerlinkid");
                            if (reference != null && inputedDocLinks[reference.Value] != null)
                            {
                                docLink = (EntryLinkTypeInfo)inputedDocLinks[reference.Value];
                            }
                            reference = transaction.GetAttributeNode("triggerlocid");
                            if (reference != null && inputedLocations[reference.Value] != null)
                            {
                                location = (LocationInfo)inputedLocations[reference.Value];
                            }
                            if ((att = transaction.GetAttributeNode("triggerdispact")) != null)
                            {
                                string temp = att.Value;
                                // X maps to TransferSpecifiedLocation, A to DestroyAll and any
                                // other value to ForwardToDestinationLocation, mirroring the
                                // export letters.
                                retentionDispAction = temp == "X" ? RetentionTriggerAction.TransferSpecifiedLocation : (temp == "A" ? RetentionTriggerAction.DestroyAll : RetentionTriggerAction.ForwardToDestinationLocation);
                            }
                        }

                        if (retenType == RetentionType.Interval || retenType == RetentionType.IntervalAndEvent)
                        {
                            if ((att = transaction.GetAttributeNode("interval")) != null)
                            {
                                // The interval stays as text here; it is parsed when comparing
                                // with an existing cutoff and again when stored.
                                intervalStr = att.Value;
                            }
                        }

                        CutoffCriterionInfo webCutoff = null;
                        bool bIsIdentical = false;

                        // Given a name with text of the retention, get retention
                        try
                        {
                            // Looks up an existing cutoff by the imported name; if the lookup or
                            // any comparison below throws, the exception is swallowed and
                            // bIsIdentical keeps whatever value it had reached.
                            webCutoff = CutoffCriterion.GetInfo(transaction.GetAttribute("name"), m_repo.Session);
                            string climiter = webCutoff.Description;
                            RetentionType webRetentionType = webCutoff.RetentionType;

                            // Compare cutoff
                            if ((descrip == climiter) && (webRetentionType == retenType))
                            {
                                bIsIdentical = true;

                                switch (webRetentionType)
                                {
                                    case RetentionType.Event:
                                    case RetentionType.TimeAndEvent:
                                    case RetentionType.IntervalAndEvent:
                                        // Check if the events equals to the number in web
                                        if (webCutoff.EventCount != events.Count)
                                        {
                                            bIsIdentical = false;
                                        }

                                        // Rolling through checking if all the event names have existed in this retention type
                                        for (int count = 0; !(count == webCutoff.EventCount) & bIsIdentical; count++)
                                        {
                                            string eventName = Event.GetInfo(webCutoff.EventIds[count], m_repo.Session).Name;
                                            if (!events.Contains(eventName))
                                            {
                                                bIsIdentical = false;
                                            }
                                        }

                                        // Evaluating if AnyEventRequired flags are equal
                                        if (webCutoff.IsEligibleByAnyEvent != anyEventRequired)
                                        {
                                            bIsIdentical = false;
                                        }
                                        break;

                                    default:
                                        break;
                                }
                                if (bIsIdentical)
                                {
                                    if (webRetentionType == RetentionType.Time || webRetentionType == RetentionType.TimeAndEvent)
                                    {
                                        CalendarCycleInfo webCycle = CalendarCycle.GetInfo(webCutoff.CalendarCycleId, m_repo.Session);
                                        // The imported cycle reference must resolve through
                                        // inputedCycles to the same cycle id the existing cutoff
                                        // uses; an unresolved reference makes the cutoff
                                        // non-identical.
                                        if (inputedCycles.ContainsKey(cycleId) && inputedCycles[cycleId] != null)
                                        {
                                            CalendarCycleInfo currentCycle = (CalendarCycleInfo)inputedCycles[cycleId];
                                            if (webCycle.Id != currentCycle.Id)
                                            {
                                                bIsIdentical = false;
                                            }
                                        }
                                        else
                                        {
                                            bIsIdentical = false;
                                        }
                                    }
                                    if (bIsIdentical && webRetentionType == RetentionType.LinkedDisposition)
                                    {
                                        // When both sides have a location they are compared by
                                        // name ignoring case; otherwise, for a transfer action,
                                        // the stored location record is compared with the imported
                                        // one using LocationInfo's != operator.
                                        if (webCutoff.TriggerLocationId != 0 && location != null)
                                        {
                                            bIsIdentical = Location.GetInfo(webCutoff.TriggerLocationId, m_repo.Session).Name.Equals(location.Name, System.StringComparison.InvariantCultureIgnoreCase);
                                        }
                                        else
                                        {
                                            if (webCutoff.TriggerAction == RetentionTriggerAction.TransferSpecifiedLocation && Location.GetInfo(webCutoff.TriggerLocationId, m_repo.Session) != location)
                                            {
                                                bIsIdentical = false;
                                            }
                                        }

                                        // The trigger action must also match exactly.
                                        if (webCutoff.TriggerAction != retentionDispAction)
                                        {
                                            bIsIdentical = false;
                                        }

                                        if (bIsIdentical)
                                        {
                                            // Link types compare by both labels ignoring case, so
                                            // "parent"/"child" matches "Parent"/"Child".
                                            if (webCutoff.TriggerLinkTypeId != 0 && docLink != null)
                                            {
                                                EntryLinkTypeInfo webDocLink = EntryLinkType.GetInfo(webCutoff.TriggerLinkTypeId, m_repo.Session);
                                                string tempTarget = webDocLink.TargetLabel;
                                                string tempSource = webDocLink.SourceLabel;
                                                bIsIdentical = tempTarget.Equals(docLink.TargetLabel, System.StringComparison.InvariantCultureIgnoreCase) &&
                                                    tempSource.Equals(docLink.SourceLabel, System.StringComparison.InvariantCultureIgnoreCase);
                                            }
                                            else
                                            {
                                                if (EntryLinkType.GetInfo(webCutoff.TriggerLinkTypeId, m_repo.Session) != docLink)
                                                {
                                                    bIsIdentical = false;
                                                }
                                            }
                                        }
                                    }
                                    if (bIsIdentical)
                                    {
                                        if (webRetentionType == RetentionType.Interval || webRetentionType == RetentionType.IntervalAndEvent)
                                        {
                                            // An interval cutoff with no interval attribute is
                                            // never identical to an existing one.
                                            if (string.IsNullOrEmpty(intervalStr) || webCutoff.Interval != int.Parse(intervalStr))
                                            {
                                                bIsIdentical = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        bool updateInfo = false;

                        //check the update flag and identical flag to see whether or not this transaction should be added
                        if ((!bIsIdentical && (conflict == ConflictResolution.AlwaysCreate || conflict == ConflictResolution.NotExistCreate)) || (conflict == ConflictResolution.AlwaysCreate || (conflict == ConflictResolution.UpdateCreate && webCutoff == null)))
                        {
                            // A blank record is made here without a session; it is passed to
                            // CutoffCriterion.Create together with the session further down.
                            webCutoff = new CutoffCriterionInfo();
                            updateInfo = true;
                        }
                        else if ((conflict == ConflictResolution.UpdateCreate || conflict == ConflictResolution.Update) && webCutoff != null)
                        {
                            // On the update path the existing record keeps its name and id, and
                            // its fields are overwritten below before Save.
                            updateInfo = false;
                        }
                        else
                        {
                            continue;
                        }

                        // Adding the initial data
                        webCutoff.Description = descrip;
                        // Description and type are overwritten for both new and updated records;
                        // fields of types other than the imported one are not cleared on an
                        // update.
                        webCutoff.RetentionType = retenType;

                        // add the events if the retention type is Event, TimeEvent, or IntervalEvent
                        switch (retenType)
                        {
                            case RetentionType.Event:
                            case RetentionType.TimeAndEvent:
                            case RetentionType.IntervalAndEvent:
                                // Events are rebuilt by name: each name is looked up again with
                                // Event.GetInfo, so the stored ids are those of the events
                                // carrying that name in this repository.
                                webCutoff.ClearEvents();
                                foreach (string eventName in events)
                                {
                                    webCutoff.AddEvent(Event.GetInfo(eventName, m_repo.Session).Id);
                                }
                                webCutoff.IsEligibleByAnyEvent = anyEventRequired;
                                break;
                            default:
                                break;
                        }

                        if (retenType == RetentionType.Time || retenType == RetentionType.TimeAndEvent)
                        {
                            // If the cycle reference is not in inputedCycles, the calendar cycle
                            // id is left untouched.
                            if (inputedCycles.ContainsKey(cycleId) && inputedCycles[cycleId] != null)
                            {
                                webCutoff.CalendarCycleId = ((CalendarCycleInfo)inputedCycles[cycleId]).Id;
                            }
                        }

                        if (retenType == RetentionType.LinkedDisposition)
                        {
                            webCutoff.TriggerAction = retentionDispAction;
                            if (retentionDispAction == RetentionTriggerAction.TransferSpecifiedLocation)
                            {
                                // A transfer action needs a resolved location and every linked
                                // cutoff needs a resolved link type here; reading Id from a null
                                // location or docLink throws NullReferenceException, which is not
                                // caught.
                                webCutoff.TriggerLocationId = location.Id;
                            }
                            webCutoff.TriggerLinkTypeId = docLink.Id;
                        }

                        if (retenType == RetentionType.Interval || retenType == RetentionType.IntervalAndEvent)
                        {
                            // int.Parse throws FormatException for a missing or non-numeric
                            // interval, and this call is outside any try block.
                            webCutoff.Interval = int.Parse(intervalStr);
                        }

                        if (updateInfo)
                        {
                            // The name is only set on new records; an updated record already has
                            // it, because it was found by that name.
                            webCutoff.Name = transaction.GetAttribute("name");
                            // Create returns the stored record, whose Id is then reported.
                            webCutoff = CutoffCriterion.Create(webCutoff, true, m_repo.Session);
                        }
                        else
                        {
                            webCutoff.Save();
                        }

                        // Only the first created or updated cutoff's id is kept; skipped elements
                        // contribute nothing.
                        if (firstCreatedCutoffID.Length == 0)
                        {
                            firstCreatedCutoffID = webCutoff.Id.ToString();
                        }
                    }
                }
            }

            return firstCreatedCutoffID;

        }

        #endregion

    }
}
