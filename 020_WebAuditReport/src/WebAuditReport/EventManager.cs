/*
 * Loads event groups and event types from the global dataset into lists, links each event type to
 * its group, and then sorts the groups and each group's events by localized name. EventOption
 * wraps one event type for selection. It holds one ColumnOption per data field of that event and
 * offers bulk selection of all columns or only the common ones. Groups must be read before events,
 * because each event row looks up its group by ID.
 */
using System;
using System.Collections.Generic;

namespace WebAuditReport {
    [System.Serializable]
    public class EventGroup {
        public string id;
        public List<EventTypeInfo> events;

		/// <summary>
		/// Looked up on every access from a localization key built from the id; for example, id "x"
		/// gives "event_group_x_name". The name passed to the constructor is not stored.
		/// </summary>
		public string name {
			get {
				return lString.localize("event_group_" + id + "_name");
			}
		}

		public EventGroup(string id, string name) {
			this.id = id;
			this.events = new List<EventTypeInfo>();
		}

		public void AddEvent(EventTypeInfo et) {
			events.Add(et);
		}
    }

    [System.Serializable]
    public class EventOption {
        private List<ColumnOption> m_options = new List<ColumnOption>();
        private EventGroupOption parent;
        public readonly EventTypeInfo et;
		public bool selected;

		/// <summary>
		/// parent must be non-null, because SelectAllCommons reaches the grandparent through it to
		/// test whether a field is common.
		/// </summary>
		public EventOption(EventGroupOption parent, EventTypeInfo et) {
			this.parent = parent;
            this.et = et;
			this.selected = false;

			// Create an EventType Option for every data field in this event
			foreach (DataField df in et.dfs) {
				ColumnOption option = new ColumnOption(this, df);
				m_options.Add(option);
			}
		}

		public IEnumerable<ColumnOption> ColumnOptions { get { return m_options; } }

		/// <summary>
		/// Linear scan with case-sensitive equality; returns null when this event has no option for
		/// that field ID.
		/// </summary>
		public ColumnOption FindOption(string id) {
			foreach (ColumnOption option in m_options) {
				if (option.FieldID == id) {
					return option;
				}
			}
			return null;
		}

		/// <summary>
		/// Only ever sets flags to true, so options that are already selected stay selected,
		/// whether they are common or not.
		/// </summary>
		public void SelectAllCommons() {
			foreach (ColumnOption option in m_options) {
				if (parent.parent.IsCommon(option.DataField))
					option.selected = true;
			}
		}

		public void SelectAllColumns() {
			foreach (ColumnOption option in m_options) {
				option.selected = true;
			}
		}

		public int Count { get { return m_options.Count; } }
	}

    // manages the events
    public class EventManager {
        /// <summary>
        /// Holds each event type once, compared by type; the groups' own event lists are filled
        /// separately and are not deduplicated.
        /// </summary>
        public readonly List<EventTypeInfo> events = new List<EventTypeInfo>();
        public readonly List<EventGroup> groups = new List<EventGroup>();
        private bool inited = false;

        // constructor(s)
        public EventManager(DataFieldManager dfm) {
            Init(dfm);
        }

        private void Init(DataFieldManager dfm) {
            if (inited) return;

            WebAuditDataSet.event_propertyDataTable dataTable = 
                Global.ds.event_property;

            WebAuditDataSet.event_groupDataTable eventGroups =
                Global.ds.event_group;

            // parses the list of event groups
            foreach (WebAuditDataSet.event_groupRow row in eventGroups) {
                // When several rows share a group ID, AddUniqueGroup keeps only the first.
                EventGroup evg = new EventGroup(row.event_group, row.name);
                AddUniqueGroup(evg);
            }

            // parses the list of events
            foreach (WebAuditDataSet.event_propertyRow row in dataTable) {
                string type_str = row.event_type;
                EventType type = (EventType)Enum.Parse(typeof(EventType), type_str);
                // Returns null if the row names a group missing from event_group, and the AddEvent
                // call below then throws NullReferenceException.
                EventGroup evg = FindGroupByID(row.event_group);
                EventTypeInfo eventInfo;
                try {
                    eventInfo = new EventTypeInfo(dfm, type, row.name, evg, row.spec_table_1,
                        row.spec_table_2, row.spec_table_3, row.spec_table_4, row.spec_table_5, row.description, row.exclude_columns);
                }
                catch (Exception e) {
                    throw e;
                }
                // if the new EventTypeInfo is a duplicate, don't add it.
                AddUniqueEventType(eventInfo);

                // The group receives the event even when AddUniqueEventType skipped it as a
                // duplicate type.
                evg.AddEvent(eventInfo);
            }

            SortEventGroups();

            return;
        }

		/// <summary>
		/// Both sorts compare localized names case-insensitively, so the order can change with the
		/// display language.
		/// </summary>
		private void SortEventGroups() {
			groups.Sort(delegate(EventGroup l, EventGroup r) {
				return string.Compare(l.name, r.name, true);
			});
			foreach (EventGroup evg in groups) {
				evg.events.Sort(delegate(EventTypeInfo l, EventTypeInfo r) {
					return string.Compare(l.name, r.name, true);
				});
			}
		}

		public void AddUniqueGroup(EventGroup eg) {
			int findResult = groups.FindIndex(delegate(EventGroup e) {
				return e.id == eg.id;
			});
			if (findResult == -1)
				groups.Add(eg);
		}
		public void AddUniqueEventType(EventTypeInfo et) {
			int findResult = events.FindIndex(delegate(EventTypeInfo e) {
				return e.type == et.type;
			});
			if (findResult == -1)
				events.Add(et);
		}

		/// <summary>
		/// Returns null when no group has that ID; the match is exact and case-sensitive.
		/// </summary>
		public EventGroup FindGroupByID(string id) {
			return groups.Find(delegate(EventGroup g) {
				return g.id == id;
			});
		}

		public EventTypeInfo FindEventType(EventType et) {
			return events.Find(delegate(EventTypeInfo e) {
				return e.type == et;
			});
		}
    }
}
