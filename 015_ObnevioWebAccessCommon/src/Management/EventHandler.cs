/*
 * Maps repository event records to WebEvent objects and back, using the session of the
 * WARepository passed in at construction. Listing, single reads, edits, creation and deletion look
 * records up by ID or name and copy Name and Description across. A null description becomes an
 * empty string when editing, creating or reading a single event. BuildEventXMLString exports
 * chosen events into a repository/events XML document. AddXMLItems reads such event elements back
 * and uses the ConflictResolution value to decide, for each element, whether to create, update or
 * skip.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using Obnevio.RepositoryAccess.Records;
using EventInfo = Obnevio.RepositoryAccess.Records.EventInfo;

namespace Obnevio.WebAccess.Common.Management
{
    internal class EventHandler : IEvent
    {
        /// <summary>
        /// Repository whose Session every lookup and save in this class goes through.
        /// </summary>
        WARepository m_repo;

        internal EventHandler(WARepository repo)
        {
            m_repo = repo;
        }

        #region IEvent Members

        /// <summary>
        /// Enumerates every event in the session and refreshes any record whose IsComplete is false
        /// before copying its fields. Description is copied as is, so it may be null here, unlike
        /// in GetEventById.
        /// </summary>
        public WebEvent[] GetEvents()
        {
            List<WebEvent> list = new List<WebEvent>();
            foreach (IEventInfo iEventInfo in Event.EnumAll(m_repo.Session))
            {
                EventInfo eventInfo = (EventInfo)iEventInfo;
                if (!eventInfo.IsComplete)
                    eventInfo.Refresh(true);
                WebEvent webEvent = new WebEvent();
                webEvent.ID = eventInfo.Id;
                webEvent.Name = eventInfo.Name;
                webEvent.Description = eventInfo.Description;
                list.Add(webEvent);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Deletes and then saves each record in array order; if a lookup or save throws, the
        /// events before it have already been processed.
        /// </summary>
        public void DeleteEvents(int[] ids)
        {
            foreach (int i in ids)
            {
                EventInfo eventInfo = Event.GetInfo(i, m_repo.Session);
                eventInfo.Delete();
                eventInfo.Save();
            }
        }

        public WebEvent GetEventById(int id)
        {
            WebEvent webEvent = new WebEvent();
            EventInfo eventInfo = Event.GetInfo(id, m_repo.Session);
            webEvent.ID = eventInfo.Id;
            webEvent.Name = eventInfo.Name;
            webEvent.Description = (eventInfo.Description == null) ? "" : eventInfo.Description;
            return webEvent;
        }

        /// <summary>
        /// Overwrites Name and Description of an existing event, then returns its ID as text.
        /// </summary>
        public string EditEventById(int id, WebEvent webEvent)
        {
            EventInfo eventInfo = Event.GetInfo(id, m_repo.Session);
            eventInfo.Name = webEvent.Name;
            eventInfo.Description = (webEvent.Description ?? "");
            eventInfo.Save();
            return eventInfo.Id.ToString();
        }

        public int CreateEvent(WebEvent webEvent)
        {
            EventInfo eventInfo = new EventInfo(this.m_repo.Session);
            eventInfo.Name = webEvent.Name;
            eventInfo.Description = (webEvent.Description ?? "");
            eventInfo.Save();
            return eventInfo.Id;
        }

        /// <summary>
        /// The id attribute written for each event is a running index starting at 1, not the
        /// repository ID, so three ids produce id values 1, 2 and 3. Each input string must parse
        /// as an int, or int.Parse throws.
        /// </summary>
        public string BuildEventXMLString(string[] ids)
        {
            XmlDocument document = new XmlDocument();
            XmlNode xmlDeclaration = document.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty);
            document.AppendChild(xmlDeclaration);
            // The file version of the executing assembly is written into the app attribute of both
            // the repository and events elements.
            string currentVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            XmlElement repositoryNode = document.CreateElement("repository");
            repositoryNode.SetAttribute("xmlns", "http://repository.example/namespaces/cr/");
            repositoryNode.SetAttribute("version", "1.1");
            repositoryNode.SetAttribute("app", currentVersion);
            document.AppendChild(repositoryNode);
            XmlElement itemsNode = document.CreateElement("events");
            itemsNode.SetAttribute("xmlns", "http://repository.example/namespaces/cr/");
            itemsNode.SetAttribute("version", "1.1");
            itemsNode.SetAttribute("app", currentVersion);
            repositoryNode.AppendChild(itemsNode);

            int selIndex = 1;
            foreach (string id in ids)
            {
                EventInfo eventInfo = Event.GetInfo(int.Parse(id), m_repo.Session);
                XmlElement eventItemNode = document.CreateElement("event");
                eventItemNode.SetAttribute("id", (selIndex++).ToString());
                eventItemNode.SetAttribute("name", eventInfo.Name);
                eventItemNode.SetAttribute("descrip", eventInfo.Description);
                itemsNode.AppendChild(eventItemNode);
            }
            return document.OuterXml;
        }

        /// <summary>
        /// Elements with an empty or missing name attribute are ignored. Returns only the ID of the
        /// first event created or saved, as text, or an empty string when none was.
        /// </summary>
        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict)
        {
            string ids = "";

            foreach (XmlElement xmlNode in nodeList)
            {
                if (!xmlNode.GetAttribute("name").Equals(string.Empty))
                {
                    string name = string.Empty;
                    string description = string.Empty;
                    name = xmlNode.GetAttribute("name");
                    XmlAttribute attribute = null;
                    attribute = xmlNode.GetAttributeNode("descrip");
                    if (attribute != null)
                    {
                        if (attribute.Value.Length > 0)
                        {
                            description = attribute.Value;
                        }
                    }

                    // The lookup by name may throw, in which case eventInfo stays null and exist
                    // stays false. exist is true only when an event with the same name has a
                    // description equal to the imported one ignoring case, e.g. "Audit" vs
                    // "AUDIT".
                    EventInfo eventInfo = null;
                    bool exist = false;
                    try
                    {
                        eventInfo = Event.GetInfo(name, m_repo.Session);
                        if (description.Equals(eventInfo.Description, StringComparison.InvariantCultureIgnoreCase))
                        {
                            exist = true;
                        }
                    }
                    catch (System.Exception)
                    {
                        //do nothing, exist is false
                    }

                    // AlwaysCreate always creates. The enum's default value creates only when
                    // exist is false and otherwise skips. UpdateCreate updates a found event, or
                    // creates one when the name lookup failed. Update only updates a found event.
                    // Any other value skips the element.
                    bool createNew = false;
                    if ((!exist && (conflict == ConflictResolution.AlwaysCreate || conflict == default(ConflictResolution))) ||
                        (conflict == ConflictResolution.AlwaysCreate ||
                        (conflict == ConflictResolution.UpdateCreate && (eventInfo == null))))
                    {
                        eventInfo = new EventInfo();
                        createNew = true;
                    }
                    else if ((conflict == ConflictResolution.UpdateCreate || conflict == ConflictResolution.Update) && (eventInfo != null))
                    {
                        createNew = false;
                    }
                    else
                    {
                        continue;
                    }

                    // Description is only assigned when the element carries a descrip attribute,
                    // so an update from an element without one keeps the stored description.
                    attribute = xmlNode.GetAttributeNode("descrip");
                    if (attribute != null)
                    {
                        eventInfo.Description = description;
                    }
                    // New records take their name from the element and are created through
                    // Event.Create with the session. Existing ones are saved in place and keep
                    // their name.
                    if (createNew)
                    {
                        eventInfo.Name = xmlNode.GetAttribute("name");
                        eventInfo = Event.Create(eventInfo, true, m_repo.Session);
                    }
                    else
                    {
                        eventInfo.Save();
                    }

                    if (ids.Length == 0)
                    {
                        ids = eventInfo.Id.ToString();
                    }
                }
            }
            return ids;
        }

        #endregion IEvent Members
    }
}
