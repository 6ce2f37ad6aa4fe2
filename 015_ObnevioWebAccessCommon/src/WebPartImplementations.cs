/*
 * Implements the logging, repository configuration, auto-logon, column listing and quick bar types
 * used by web parts, mostly with fixed answers. WebPartRepConf reads the repository and server
 * names from its EntryListingWebPart. WPAutoLogon returns empty credentials. Most setters, and
 * many getters, throw an exception carrying the localized
 * THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED text, so only the members that return a value can be
 * used. WebPartQuickBar turns its creation flag and the connection's feature rights into a
 * JSON-style list of actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Controls;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Implementation of ILoggingOptions used within web parts
	/// </summary>
	internal class WebPartLogging : ILoggingOptions
	{
		#region ILoggingOptions Members

		/// <summary>
		/// Each level getter returns Important whatever the configuration, and setting any level
		/// throws a plain Exception with the localized message.
		/// </summary>
		public Logger.LogLevel LogLevel
		{
			get
			{
				return Logger.LogLevel.Important;
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public Logger.LogLevel TraceLogLevel
		{
			get
			{
				return Logger.LogLevel.Important;
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public Logger.LogLevel EventLogLevel
		{
			get
			{
				return Logger.LogLevel.Important;
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		/// <summary>
		/// Both accessors of the two LFSO trace members throw, so even reading them fails, and code
		/// that walks the options must catch Exception here.
		/// </summary>
		public string LFSOTracePath
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public bool LFSOTracingEnabled
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		#endregion
	}

	/// <summary>
	/// Implementation of an IRepositoryConfiguration to be used by web parts
	/// </summary>
	internal class WebPartRepConf : IRepositoryConfiguration
	{
		/// <summary>
		/// Web part whose ObnevioRepository and ObnevioServer properties answer RepositoryName and
		/// ServerName. It is read again on each access, and the constructor accepts it without a
		/// null check.
		/// </summary>
		private EntryListingWebPart m_part;

 public WebPartRepConf(EntryListingWebPart part)
		{
			m_part = part;
		}

		#region IRepositoryConfiguration Members

		/// <summary>
		/// The profile methods, Profiles and LoginDomain throw NotImplementedException, while the
		/// other members here that fail throw a plain Exception. A handler that catches only
		/// NotImplementedException therefore covers just this group.
		/// </summary>
		public IAutoLogon GetProfileByName(string profileName)
		{
			throw new NotImplementedException(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		public bool AddProfile(string profileName)
		{
			throw new NotImplementedException(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		public bool RemoveProfile(string profileName)
		{
			throw new NotImplementedException(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}
		public bool SetProfileAutoLoginType(string profileName, int choice, string userName, string password)
		{
			throw new NotImplementedException(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		public bool ChangeProfileName(string oldProfileName, string newProfileName)
		{
			throw new NotImplementedException(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		public ICollection<IAutoLogon> Profiles
		{
			get
			{
				throw new NotImplementedException(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}
		/// <summary>
		/// Reports that no classic license regime value is set, which matches
		/// IsClassicLicenseRegime returning false.
		/// </summary>
		public bool HasClassicLicenseRegimeValue
		{
			get
			{
				return false;
			}
		}
		public bool IsClassicLicenseRegime
		{
			get
			{
				return false;
			}
			// The setter discards the value, so a later read still returns false, and unlike most
			// setters here it does not throw.
			set
			{
			}
		}
		public string LoginDomain
		{
			get
			{
				throw new NotImplementedException(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new NotImplementedException(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		/// <summary>
		/// Read directly from the web part, so a change to the part's property shows at once;
		/// assigning throws.
		/// </summary>
		public string RepositoryName
		{
			get
			{
				return m_part.ObnevioRepository;
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public string ServerName
		{
			get
			{
				return m_part.ObnevioServer;
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public bool UseSSL
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}
		public bool UseWX
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public bool Default
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public bool AllowObnevioAccounts
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public bool AllowWindowsAccounts
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public ListType TrusteeListType
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		/// <summary>
		/// Connection sharing is always reported as allowed, and assigning throws.
		/// </summary>
		public bool AllowConnectionSharing
		{
			get
			{
				return true;
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		/// <summary>
		/// Builds a new WPAutoLogon on every read, so two reads give different objects and nothing
		/// can be stored on them, because their setters throw.
		/// </summary>
		public IAutoLogon AutoLogon
		{
			get
			{
				return new WPAutoLogon();
			}
		}

		public IAutoLogon AddAutoLogon()
		{
			throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		public void RemoveAutoLogon()
		{
			throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		public TrusteeList TrusteeList
		{
			get
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public TrusteeList AddTrusteeList(ListType type)
		{
			throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		public void RemoveTrusteeList()
		{
			throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		public void RemoveRepository()
		{
			throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
		}

		#endregion

		public bool IsVisible
		{
			get { return true; }
		}
	}
	/// <summary>
	/// IAutoLogon with empty ProfileName, UserName and Password and PromptForLogin false; each
	/// setter throws a plain Exception with the localized message.
	/// </summary>
	internal class WPAutoLogon : IAutoLogon
	{
		#region IAutoLogon Members

		public string ProfileName
		{
			get
			{
				return "";
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public bool PromptForLogin
		{
			get
			{
				return false;
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public string UserName
		{
			get
			{
				return "";
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}

		public string Password
		{
			get
			{
				return "";
			}
			set
			{
				throw new Exception(StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED"));
			}
		}
		#endregion
	}

	/// <summary>
	/// Implementation of a DisplayColumnListing for obnevio web parts
	/// </summary>
	internal class WebPartDisplayColumnListing : DisplayColumnListing
	{
		/// <summary>
		/// Column listing text kept exactly as given: Serialize returns it unchanged and
		/// GetDefaultList parses it.
		/// </summary>
		private string m_serializedList;

		public WebPartDisplayColumnListing(string serializedListing)
		{
			m_serializedList = serializedListing;
		}

		/// <summary>
		/// Parses the stored text again on every call, with false as the second argument.
		/// </summary>
		internal override List<Column> GetDefaultList()
		{
			return ColumnListing.Parse(m_serializedList, false);
		}

		public string Serialize()
		{
			return m_serializedList;
		}
	}

	/// <summary>
	/// Implementation of a QuickBar for obnevio web part use
	/// </summary>
	internal class WebPartQuickBar : QuickBar
	{
        /// <summary>
        /// Gates IMPORT, NEWFOL and SCAN in GetActions; it starts true, so creation actions appear
        /// unless it is turned off.
        /// </summary>
        bool m_allowCreation = true;

		public WebPartQuickBar()
		{

		}

		public bool AllowCreation
		{
			get
			{
				return m_allowCreation;
			}
			set
			{
				m_allowCreation = value;
			}
		}
		/// <summary>
		/// Stores the connection in the inherited m_conn field. If m_conn is null, GetActions adds
		/// IMPORT and SCAN without checking any rights.
		/// </summary>
		public void SetConnection(LFConnection conn)
		{
			m_conn = conn;
		}
        /// <summary>
        /// Builds the actions in display order: Open always, then, only when creation is allowed,
        /// IMPORT if the import right is held, NEWFOL, and SCAN if the scan right is held. For
        /// example, creation allowed with a connection that lacks the scan right gives Open,
        /// IMPORT, NEWFOL.
        /// </summary>
        private List<string> GetActions()
        {
            List<string> actions = new List<string>();
            actions.Clear();
            actions.Add("Open");
            if (m_allowCreation)
            {
                // Casts the web access Feature_Right constant to the LFSO91Lib enum by its
                // underlying value. The null test short-circuits, so the rights call is never made
                // on a null connection.
                if (m_conn == null || m_conn.get_HasFeatureRight((Feature_Right)Obnevio.WebAccess.Common.UserSettings.LFConstants.Feature_Right.FR_IMPORT_ENABLED))
                {
                    actions.Add("IMPORT");
                }
            }
            if (m_allowCreation)
            {
                actions.Add("NEWFOL");
            }
            if (m_allowCreation)
            {
                if (m_conn == null || m_conn.get_HasFeatureRight((Feature_Right)Obnevio.WebAccess.Common.UserSettings.LFConstants.Feature_Right.FR_SCAN_ENABLED))
                {
                    actions.Add("SCAN");
                }
            }
            return actions;
        }

        /// <summary>
        /// Emits a JSON-style array with one object per action, e.g. Open and NEWFOL give
        /// [{"Action":"Open"}, {"Action":"NEWFOL"}].
        /// </summary>
        protected override string GetQuickBarDefinition()
        {

            StringBuilder sb = new StringBuilder("[");
            foreach (String action in GetActions())
            {
                // The builder starts as "[" with length 1, so the separator is added only before
                // the second and later items.
                if (sb.Length > 1)
                {
                    sb.Append(", ");
                }
                // The braces are passed as format arguments because literal braces in an
                // AppendFormat pattern would have to be doubled.
                sb.AppendFormat("{0}\"Action\":\"{1}\"{2}", '{', action, '}');

            }
            sb.Append("]");
            return sb.ToString();
        }
	}
}
