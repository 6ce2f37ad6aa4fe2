using System;
using System.Collections.Generic;
using LFSO91Lib;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Method container for retrieving values and required information about Access Rights (both Entry and System).
    /// </summary>
    public partial class AccessRightsHelpers
    {

        // make this a singleton
        private static readonly AccessRightsHelpers instance = new AccessRightsHelpers();

        /// <summary>
        /// access to the singleton
        /// </summary>
        public static AccessRightsHelpers Instance
        {
            get
            {
                return instance;
            }
        }

        // list of valid entry access rights
        readonly Access_Right[] validEntryAccessRights = new Access_Right[] {
            Access_Right.LAR_BROWSE,
            Access_Right.LAR_READ,
            Access_Right.LAR_WRITE_CONTENT,
            Access_Right.LAR_ADD_PAGE,
            Access_Right.LAR_DELETE,
            Access_Right.LAR_RENAME,
            Access_Right.LAR_REMOVE_PAGE,
            Access_Right.LAR_SEE_ANNOTATIONS,
            Access_Right.LAR_ANNOTATE,
            Access_Right.LAR_SEE_THROUGH_REDACTIONS,
            Access_Right.LAR_WRITE_PROP,
            Access_Right.LAR_CREATE_DOC,
            Access_Right.LAR_CREATE_FOLDER,
            Access_Right.LAR_READ_ACL,
            Access_Right.LAR_WRITE_ACL,
            Access_Right.LAR_WRITE_OWNER,
            Access_Right.LAR_SET_REVIEW_DATE,
            Access_Right.LAR_FREEZE,
            Access_Right.LAR_SET_EVENT_DATE,
            Access_Right.LAR_CLOSE
        };

        // valid entry access rights for non-rm repositories
        readonly Access_Right[] validNoRMEntryAccessRights = new Access_Right[] {
            Access_Right.LAR_BROWSE,
            Access_Right.LAR_READ,
            Access_Right.LAR_WRITE_CONTENT,
            Access_Right.LAR_ADD_PAGE,
            Access_Right.LAR_DELETE,
            Access_Right.LAR_RENAME,
            Access_Right.LAR_REMOVE_PAGE,
            Access_Right.LAR_SEE_ANNOTATIONS,
            Access_Right.LAR_ANNOTATE,
            Access_Right.LAR_SEE_THROUGH_REDACTIONS,
            Access_Right.LAR_WRITE_PROP,
            Access_Right.LAR_CREATE_DOC,
            Access_Right.LAR_CREATE_FOLDER,
            Access_Right.LAR_READ_ACL,
            Access_Right.LAR_WRITE_ACL,
            Access_Right.LAR_WRITE_OWNER
        };

        // list of string resource names for valid entry rights
        readonly string[] validEntryAccessRightsString = new string[] {
            "ENTRY_BROWSE",
            "ENTRY_READ",
            "ENTRY_WRITE_CONTENT",
            "ENTRY_ADD_PAGE",
            "ACCESS_DELETE",
            "ENTRY_RENAME",
            "ENTRY_REMOVE_PAGE",
            "ENTRY_SEE_ANNOTATIONS",
            "ENTRY_ANNOTATE",
            "ENTRY_SEE_THROUGH_REDACTIONS",
            "ENTRY_WRITE_PROP",
            "ENTRY_CREATE_DOC",
            "ENTRY_CREATE_FOLDER",
            "ACCESS_READ_ACL",
            "ACCESS_WRITE_ACL",
            "ACCESS_WRITE_OWNER",
            "ENTRY_SET_REVIEW_DATE",
            "ENTRY_FREEZE",
            "ENTRY_SET_EVENT_DATE",
            "ENTRY_CLOSE"
        };

        // list of string resource names for valid entry rights for non-rm repositories
        readonly string[] validNoRMEntryAccessRightsString = new string[] {
            "ENTRY_BROWSE",
            "ENTRY_READ",
            "ENTRY_WRITE_CONTENT",
            "ENTRY_ADD_PAGE",
            "ACCESS_DELETE",
            "ENTRY_RENAME",
            "ENTRY_REMOVE_PAGE",
            "ENTRY_SEE_ANNOTATIONS",
            "ENTRY_ANNOTATE",
            "ENTRY_SEE_THROUGH_REDACTIONS",
            "ENTRY_WRITE_PROP",
            "ENTRY_CREATE_DOC",
            "ENTRY_CREATE_FOLDER",
            "ACCESS_READ_ACL",
            "ACCESS_WRITE_ACL",
            "ACCESS_WRITE_OWNER"
        };

        // order in which we'd like to show the rights in
        public static readonly Access_Right[] entryRightsStringOrder = new Access_Right[] {
            Access_Right.LAR_BROWSE,
            Access_Right.LAR_READ,
            Access_Right.LAR_WRITE_CONTENT,
            Access_Right.LAR_ADD_PAGE,
            Access_Right.LAR_DELETE,
            Access_Right.LAR_REMOVE_PAGE,
            Access_Right.LAR_SEE_ANNOTATIONS,
            Access_Right.LAR_ANNOTATE,
            Access_Right.LAR_SEE_THROUGH_REDACTIONS,
            Access_Right.LAR_WRITE_PROP,
            Access_Right.LAR_RENAME,
            Access_Right.LAR_CREATE_DOC,
            Access_Right.LAR_CREATE_FOLDER,
            Access_Right.LAR_READ_ACL,
        	Access_Right.LAR_WRITE_ACL,
            Access_Right.LAR_WRITE_OWNER,             
        	Access_Right.LAR_SET_REVIEW_DATE,	
        	Access_Right.LAR_FREEZE,
        	Access_Right.LAR_SET_EVENT_DATE,
        	Access_Right.LAR_CLOSE
        };

        // abbreviations of the access rights shown in the UI, one for each right of entryRightsStringOrder at the same index
        public static readonly string[] entryRightsStringOrderAbbr = new string[] {
            "Brs",
            "Rea",
            "WCn",
            "APg",
            "Del",
            "RPg",
            "SAn",
            "Ann",
            "Red",
            "WPr",
            "DCh",
            "CrD",
            "CrF",
            "RAc",
            "WAc",
            "WOw",
	        "SRD",
	        "Frz",
	        "EvT",
	        "Cls"
        };

        /// <summary>
        /// private constructor (singleton pattern)
        /// </summary>
        private AccessRightsHelpers()
        {
            // Runs once, when the static instance is built, so every lookup shares one set of
            // dictionaries.
            this.initAccessRightsHelpers();
        }

        // dictionaries (hashmaps) for quicker access to values
        Dictionary<Access_Right, string> dictValidAccessRights; // access rights -> string keys

        // initializes dictionaries (hashmaps)
        void initAccessRightsHelpers()
        {
            // Entry Acess Rights
            this.dictValidAccessRights = new Dictionary<Access_Right, string>(validEntryAccessRights.Length);
            // Pairs the two arrays by index, so validEntryAccessRights and
            // validEntryAccessRightsString must keep the same length and order, or rights map to
            // the wrong resource name.
            for (int i = 0; i < validEntryAccessRights.Length; i++)
            {
                // Dictionary.Add throws on a repeated key, so listing one right twice would make
                // the singleton's type initializer fail.
                this.dictValidAccessRights.Add(validEntryAccessRights[i], validEntryAccessRightsString[i]);
            }
        }

        #region Public Methods

        /// <summary>
        /// Gets valid list of Access_Rights for current repository.
        /// RM rights will be stripped if repository is not RM.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public Access_Right[] getValidEntryAccessRights(ILFServer server)
        {
            // Only repositories that report the "Records Management" feature get the four extra RM
            // rights; all others get the first sixteen.
            if (server.HasFeature("Records Management"))
            {
                // Returns the shared array itself, so a caller that writes into it changes the
                // list for every later request.
                return validEntryAccessRights;
            }
            return validNoRMEntryAccessRights;
        }

        /// <summary>
        /// Gets valid list of access rights strings
        /// RM rights will be stripped if repository is not RM.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public string[] getValidEntryAccessRightsString(ILFServer server)
        {
            // Uses the same feature test as getValidEntryAccessRights, so the rights list and the
            // names list always have matching lengths and order.
            if (server.HasFeature("Records Management"))
            {
                return validEntryAccessRightsString;
            }
            return validNoRMEntryAccessRightsString;
        }

        /// <summary>
        /// returns access right name according to LAR enum
        /// </summary>
        /// <param name="ar"></param>
        /// <returns></returns>
        public string getEntryAccessRightName(Access_Right ar)
        {
            // The dictionary holds all twenty rights, RM ones included; any other Access_Right
            // throws KeyNotFoundException.
            return dictValidAccessRights[ar];
        }

        /// <summary>
        /// gets the display name key of an access right for the UI
        /// </summary>
        /// <param name="ar"></param>
        /// <returns></returns>
        public string getEntryAccessRightDisplayName(Access_Right ar)
        {
            // For LAR_DELETE this builds "ACCESS_RIGHT_ACCESS_DELETE_DESC"; the caller gets a
            // resource key back, not display text.
            string key = String.Format("{0}_{1}_{2}", "ACCESS_RIGHT",
                dictValidAccessRights[ar], "DESC");
            // The key built above is never empty, so the ar.ToString() fallback below is not
            // reached.
            if (!string.IsNullOrEmpty(key))
                return key;
            return ar.ToString();
        }

        #endregion

    }
}
