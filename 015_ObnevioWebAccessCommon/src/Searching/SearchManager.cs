using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Searching
{
    /// <summary>
    /// Represents a saved CQS (Custom Quick Search)
    /// </summary>
    [Serializable]
    public class CustomQuickSearchData
    {
        /// <summary>
        /// The name visible in the Custom Quick Search Menu
        /// </summary>
        public string Name;

        /// <summary>
        /// The search template which is applied to the SearchTerm to retrieve a xml oject representing a search query
        /// </summary>
        public string Data;

        /// <summary>
        /// A unique identifier for the custom search
        /// </summary>
        public string Guid;

        /// <summary>
        /// A User or Group Custom Quick Search
        /// </summary>
        public ObjectOwnerType Type;

        /// <summary>
        /// The Groups which share the custom quick search
        /// </summary> 
        public string[] QSGroupNames;

        /// <summary>
        /// The group sid
        /// </summary>
        public string[] QSGroupSids;

        /// <summary>
        /// Represents if the custom quick search is applicable to the current repository
        /// </summary>
        public bool Applicable;

        /// <summary>
        /// Represents if the custom quick search is checked
        /// </summary>
        public bool IsChecked;

        /// <summary>
        /// Represents a saved CQS (Custom Quick Search)
        /// </summary>
        public CustomQuickSearchData() { }

        /// <summary>
        /// Represents a saved CQS(Custom Quick Search)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
        /// <param name="guid"></param>
        /// <param name="type">The owner type of the custom quick search</param>
        /// <param name="groupSid">A group sid</param>
        /// <param name="applicable"></param>
        /// <param name="isCheck"></param>
        public CustomQuickSearchData(string name, string data, string guid, ObjectOwnerType type, string groupSid, string groupName, bool applicable, bool isCheck)
        {
            Name = name;
            // Throws if data is null; an empty template becomes the plain "%(SearchTerm)"
            // template.
            if (data.Length == 0)
            {
                Data = "%(SearchTerm)";
            }
            else
            {
                Data = data;
            }
            // A guid that does not parse is replaced by a new one, so the result always holds a
            // valid Guid even for null or empty input.
            if (System.Guid.TryParse(guid, out System.Guid outGuid))
            {
                Guid = guid;
            }
            else
            {
                Guid = System.Guid.NewGuid().ToString();
            }
            Type = type;
            if (!string.IsNullOrEmpty(groupSid))
            {
                QSGroupSids = new string[] { groupSid };
            }
            else
            {
                // Holds one empty entry rather than an empty array; AddGroup strips these empty
                // entries.
                QSGroupSids = new string[] { "" };
            }
            if (!string.IsNullOrEmpty(groupName))
            {
                QSGroupNames = new string[] { groupName };
            }
            else
            {
                QSGroupNames = new string[] { "" };
            }
            Applicable = applicable;
            IsChecked = isCheck;
        }

        /// <summary>
        /// Add a group of user's to the custom quick search
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="groupSid"></param>
        public void AddGroup(string groupName, string groupSid)
        {
            var groupNames = new List<string>();
            if (QSGroupNames != null)
            {
                groupNames = new List<string>(QSGroupNames);
            }
            var groupSids = new List<string>();
            if (QSGroupSids != null)
            {
                groupSids = new List<string>(QSGroupSids);
            }
            // Names and sids are deduplicated separately, so the two arrays can end up with
            // different lengths and are not matched by position.
            if (!string.IsNullOrEmpty(groupName) && !groupNames.Contains(groupName))
            {
                groupNames.Add(groupName);
            }
            if (!string.IsNullOrEmpty(groupSid) && !groupSids.Contains(groupSid))
            {
                groupSids.Add(groupSid);
            }
            // Adding any group, even with empty arguments, makes the search a GROUP search.
            Type = ObjectOwnerType.GROUP;
            // Drops the empty placeholder entries set by the constructor.
            QSGroupNames = groupNames.Where(name => !string.IsNullOrEmpty(name)).ToArray();
            QSGroupSids = groupSids.Where(sid => !string.IsNullOrEmpty(sid)).ToArray();
        }
    }

    /// <summary>
    /// Object that represents the order of the CQS. The saved indexed in the serialized List of CustomQuickSearchData objects may not be ordered correctly.
    /// </summary>
    /// <remarks>
    /// The order of the CQS objects is stored in a serialized object (CustomQuickSearchData).
    /// The serialization of the List keeps the appropiate order, however, the index correlated to CQS objects in the List may not be correct.
    /// Therefore this serialized list is required to map the users preference in the order of their CQS objects.
    /// </remarks>
    public class CustomQuickSearchOrder
    {
        /// <summary>
        /// The name of the Custom Quick Search
        /// </summary>
        public string Name;

        /// <summary>
        /// The guid correlating to a CQS
        /// </summary>
        public string Guid;

        /// <summary>
        /// CQS order
        /// </summary>
        public CustomQuickSearchOrder() { }

        /// <summary>
        /// CQS order
        /// </summary>
        /// <param name="name"></param>
        /// <param name="guid"></param>
        public CustomQuickSearchOrder(string name, string guid)
        {
            // Guid is taken as given with no check; it links this entry to a CustomQuickSearchData
            // by its Guid.
            Name = name;
            Guid = guid;
        }
    }
}
