/*
 * Defines serializable data shapes for web-side tool configuration, toolsets, starred-item
 * storage, and record dates and transfers. A Tool can hold nested child tools and an optional
 * shortcut, and Clone copies that tree so that edits to a copy leave the source's children and
 * shortcut wrappers untouched. StarredEntries looks up or creates a named user area through the
 * repository session. The other classes are plain field holders that callers fill in or compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;

namespace Obnevio.WebAccess.Common
{
    [Serializable]
    public class Tool
    {
        public string key;
        public string title;
        public string iconClass;
        public string bpClass;
        public bool exposed;
        public string type;
        public int fillColor = -1;
        public Tool[] children;
        public ToolShortcut shortcut;
        public ToolCategory category;

        public Tool Clone()
        {
            Tool tool =
                new Tool
                {
                    key = key,
                    title = title,
                    iconClass = iconClass,
                    exposed = exposed,
                    type = type,
                    bpClass = bpClass,
                    fillColor = fillColor,
                    category = category
                };

            // An empty children array is not copied, so the clone's children is null rather than
            // empty. Null entries stay null through the ?. call, and each non-null child is cloned
            // recursively.
            if (children != null && children.Length > 0)
                tool.children = children.Select(t=>t?.Clone()).ToArray();

            if (shortcut != null)
            {
                // The wrapper is new, but its shortcut object is assigned rather than cloned, so
                // both tools refer to the same value.
                tool.shortcut = new ToolShortcut {shortcut = shortcut.shortcut, flags = shortcut.flags };
            }

            return tool;
        }
    }
    public class ToolShortcut
    {
        public object shortcut;
        public int flags;

    }

    [Serializable]
    public class ToolsetSettings
    {
        //Dictionary<toolsetKey, tools[]>
        public Dictionary<string, Tool[]> ExposedToolsets;
        public Dictionary<string, Tool[]> AvailableToolsets;
        public Dictionary<string, Tool[]> EveryoneExposedToolsets;
        public Dictionary<string, Tool[]> EveryoneAvailableToolsets;
        public Dictionary<string, bool> UsingDefaults;
    }

    public class StarredEntries
    {
        const string StarUserAreaName = "{0EB41B85-BF6A-4fdf-A0D3-B219BF738E75}";
        /// <summary>
        /// Returns the user area info for "Star" data. Creates the user area if it doesn't exist.
        /// </summary>
        /// <returns>The user area info for "Star" data.</returns>
        public static UserAreaInfo GetOrCreateStarredArea(WARepository repo)
        {
            // Any exception from GetInfo leads to a create attempt, not only a missing area. An
            // error from Create propagates to the caller.
            try
            {
                return UserArea.GetInfo(StarUserAreaName, repo.Session);
            }
            catch (Exception)
            {
                return UserArea.Create(new UserAreaInfo {Name = StarUserAreaName}, repo.Session);
            }
        }
    }

  
    public class EventDate : IEquatable<EventDate>
    {
        public int Id;
        public string Name;
        public DateTime? Date;

        public bool Equals(EventDate other)
        {
            // Two null Dates count as equal, and a null Date differs from any set one.
            if (other == null) return false;

            return (Id == other.Id) && (Name == other.Name) && (Date == other.Date);
        }
    }
    public class DispositionDate
    {
        public string Name;
        public DateTime? Date;
        public DispositionState DispositionState;
    }
    public class TransferLocation
    {
        public int Id;
        public int Index;
        public int LocationId;
        public string LocationName;
        public int RetentionMonths;
        public bool Transferred;
        public RetentionInstructions Instructions;
        public DateTime? ProjectedDate;
        public string ProjectedDateString;
        public DateTime? ActualDate;
        public string ActualDateString;
    }
}
