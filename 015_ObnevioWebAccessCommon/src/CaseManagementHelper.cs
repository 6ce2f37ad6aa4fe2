/*
 * Converts between BPM server objects (case types, business entity models and instances, member
 * values) and the web app's WA* models, and manages case listing filters. GetWACaseTypeInfo builds
 * a WACaseType, calling GetWAEntityModel for each business model. CaseTypeToXml turns that
 * WACaseType into XML text, and QueryCaseView finds or uploads an XSLT transition and returns the
 * server's transformed view. Filters are stored as XML in the user attribute
 * "[SETTINGS]CaseFiltersXml", grouped under lower-cased case type ids. FilterStringToFilter parses
 * filter XML into Filter objects, which EvaluateFilter then applies to one SingleCaseListing.
 * Server calls are made synchronously by blocking on each task's Result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using Obnevio.BPM;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Newtonsoft.Json;
using Web.Util;
using Web.Util.Cloud;

namespace Obnevio.WebAccess.Common
{
	public partial class CaseManagementHelper
	{
		/// <summary>
		/// Backing cache for CasePropNameMap; stays null until the first get fills it.
		/// </summary>
		private Dictionary<string, CasePropDefinition> m_casePropNameMap;

		public Dictionary<string, CasePropDefinition> CasePropNameMap
		{
			get
			{
				// Built on first read: each key is a case property name, and each value carries a
				// localized label and a type name string. Assigning null through the setter makes
				// the next read rebuild the default map.
				if (m_casePropNameMap == null)
				{
					m_casePropNameMap = new Dictionary<string, CasePropDefinition>();
					m_casePropNameMap.Add("CaseTypeId", new CasePropDefinition("CaseTypeId", Resources.StringTable.GetString("CASE_TYPE_ID"), "Guid"));
					m_casePropNameMap.Add("CaseTypeName", new CasePropDefinition("CaseTypeName", Resources.StringTable.GetString("CASE_TYPE"), "string"));
					m_casePropNameMap.Add("CreatedTime", new CasePropDefinition("CreatedTime", Resources.StringTable.GetString("CREATED"), "DateTime"));
					m_casePropNameMap.Add("CurrentActiveStateId", new CasePropDefinition("CurrentActiveStateId", Resources.StringTable.GetString("CURRENT_ACTIVE_STATE_ID"), "Guid"));
					m_casePropNameMap.Add("CurrentLfEntryId", new CasePropDefinition("CurrentLfEntryId", Resources.StringTable.GetString("CURRENT_LF_ENTRY_ID"), "int"));
					m_casePropNameMap.Add("CurrentLfRepositoryId", new CasePropDefinition("CurrentLfRepositoryId", Resources.StringTable.GetString("ASSOCIATED_REPOSITORY"), "Guid"));
					m_casePropNameMap.Add("Description", new CasePropDefinition("Description", Resources.StringTable.GetString("DESCRIPTION"), "string"));
					m_casePropNameMap.Add("DisplayId", new CasePropDefinition("DisplayId", Resources.StringTable.GetString("DISPLAY_ID"), "string"));
					m_casePropNameMap.Add("DisplayName", new CasePropDefinition("DisplayName", Resources.StringTable.GetString("DISPLAY_NAME"), "string"));
					m_casePropNameMap.Add("DueDateTime", new CasePropDefinition("DueDateTime", Resources.StringTable.GetString("CASE_DUE_DATE_COLUMN"), "DateTime"));
					m_casePropNameMap.Add("Id", new CasePropDefinition("Id", Resources.StringTable.GetString("CASE_ID"), "Guid"));
					m_casePropNameMap.Add("Name", new CasePropDefinition("Name", Resources.StringTable.GetString("NAME"), "string"));
					m_casePropNameMap.Add("TenantId", new CasePropDefinition("TenantId", Resources.StringTable.GetString("TENANT"), "Guid"));
					// The tag key is path-like ("CaseTags/Id") and is typed Guid, because it
					// addresses the ids inside the case's tag collection.
					m_casePropNameMap.Add("CaseTags/Id", new CasePropDefinition("CaseTags/Id", Resources.StringTable.GetString("TAGS"), "Guid"));
				}
				return m_casePropNameMap;
			}
			set { m_casePropNameMap = value; }
		}

		/// <summary>
		/// Enumerate all Cases of the same CaseType
		/// </summary>
		/// <param name="caseType"></param>
		/// <param name="reg"></param>
		/// <param name="filterQuery"></param>
		/// <returns></returns>
		public static async Task<List<Obnevio.BPM.CaseManagement.CaseListInfo>> EnumCasesAsync(WARepository repo, string caseType, BPMServerRegistration reg, string filterQuery)
		{
			// Returned empty, without any server call, when caseType is null.
			var listingByCaseType = new List<Obnevio.BPM.CaseManagement.CaseListInfo>();
			if (caseType == null)
				return listingByCaseType;

			var settings = new EntityListingSettings();
			// A filter is attached only for a non-empty query; otherwise the default settings list
			// every case of the type.
			if (!string.IsNullOrEmpty(filterQuery))
			{
				settings.Filter = new Obnevio.BPM.CaseManagement.CaseFilter(filterQuery);
			}

			// Guid.Parse throws FormatException when caseType is not a GUID. Result blocks until
			// the server answers and wraps its failures in an AggregateException. The method has
			// no await, so the task it returns is already complete.
			var caseResponse = Obnevio.BPM.CaseManagement.Cases.EnumAllByCaseTypeId(Guid.Parse(caseType), settings, reg).Result;
			foreach (var caseItem in caseResponse)
			{
				listingByCaseType.Add(caseItem);
			}
			return listingByCaseType;
		}

		public static Obnevio.BPM.CaseManagement.IdentifiableInfo NewIdentifiableInfo(Guid id, string name, string description)
		{
			return new Obnevio.BPM.CaseManagement.IdentifiableInfo() { Id = id, Name = name, Description = description };
		}

		public static Obnevio.BPM.CaseManagement.IdentifiableInfo NewIdentifiableInfo(Guid id, string name, string description, string displayName)
		{
			return new Obnevio.BPM.CaseManagement.IdentifiableInfo() { Id = id, Name = name, Description = description, DisplayName = displayName };
		}

		/// <summary>
		/// Fetches the model from the server and copies its name and its members (id, name, type,
		/// owning model id). On success the name argument is replaced by the server's entity name.
		/// Any exception, including a failed server call, yields null, so callers must check for
		/// it; GetWACaseTypeInfo does.
		/// </summary>
		public static WAEntityModel GetWAEntityModel(Guid id, string name, BPMServerRegistration registration)
		{
			WAEntityModel model = new WAEntityModel(id.ToString(), name);
			try
			{
				var info = BPM.BusinessEntities.BusinessEntityModels.Get(id, registration).Result;
				model.Name = info.Props.EntityName;
				model.Members = new List<WAMemberData>();
				foreach (var member in info.Props.Members)
				{
					WAMemberData memData = new WAMemberData(member.MemberId.ToString(), member.MemberName);
					memData.ModelId = id.ToString();
					memData.Type = member.MemberType;
					model.Members.Add(memData);
				}
			}
			catch (Exception)
			{
				return null;
			}
			return model;
		}

		/// <summary>
		/// When the info already embeds a BusinessEntityModelData, the WA model is built from it
		/// with no server call, using dc.EntityName and ignoring name. Any other implementation
		/// falls back to fetching the model by ModelId through the Guid overload.
		/// </summary>
		public static WAEntityModel GetWAEntityModel(Obnevio.BPM.CaseManagement.IHasEntityModel modelServerInfo, string name, BPMServerRegistration registration)
		{
			if (modelServerInfo is Obnevio.BPM.CaseManagement.BusinessEntityModelData)
			{
				var data = (Obnevio.BPM.CaseManagement.BusinessEntityModelData)modelServerInfo;
				var dc = data.BusinessEntityModel;
				WAEntityModel model = new WAEntityModel(dc.Id.ToString(), dc.EntityName);
				foreach (var member in dc.Members)
				{
					var memData = new WAMemberData(member.MemberId.ToString(), member.MemberName);
					memData.ModelId = dc.Id.ToString();
					memData.Type = member.MemberType;
					model.Members.Add(memData);
				}
				return model;
			}
			return GetWAEntityModel(modelServerInfo.ModelId, name, registration);
		}

		/// <summary>
		/// Loads one entity instance. A non-empty name argument overrides the server's entity name.
		/// On any exception the failure is logged and a partly filled model is returned instead of
		/// null. HasInstanceInfoForId is set only after every member has been copied, so callers
		/// can test that field for success.
		/// </summary>
		public static WAEntityModel GetWAEntity(Guid modelId, Guid id, string name, BPMServerRegistration registration)
		{
			WAEntityModel model = new WAEntityModel(modelId.ToString(), name);
			try
			{
				var instance = BPM.BusinessEntities.BusinessEntityInstances.Get(modelId, id, registration).Result;
				if (!string.IsNullOrEmpty(name))
					model.Name = name;
				else
					model.Name = instance.Props.EntityName;
				model.Members = new List<WAMemberData>();
				foreach (var member in instance.Props.MemberValues)
				{
					WAMemberData memData = new WAMemberData(member.MemberId.ToString(), member.MemberName);
					memData.ModelId = modelId.ToString();
					// The member type passed is always String, whatever the member's real type. A
					// DateTime value is therefore still reformatted, because
					// TranslateToWAMemberValue checks the value's runtime type, and a null value
					// becomes "".
					memData.Value = TranslateToWAMemberValue(BPM.BusinessEntities.MemberType.String, member.MemberValue);
					model.Members.Add(memData);
				}
				model.HasInstanceInfoForId = id.ToString();
			}
			catch (System.Exception ex)
			{
				Logger.LogInformationalException(ex);
			}
			return model;
		}

		/// <summary>
		/// Inverse of TranslateToWAMemberValue, used on values coming back from the web app. A File
		/// member passes through only as a BusinessEntityInstFileReadMemberValue and becomes null
		/// otherwise. A non-null DateTime value is parsed from a string, a null String becomes "",
		/// and every other value is returned unchanged.
		/// </summary>
		public static object TranslateFromWAMemberValue(BPM.BusinessEntities.MemberType memType, object waMemValue)
		{
			if (memType == BPM.BusinessEntities.MemberType.File)
			{
				// since File type member value does not support faking of a ReadMemberValue, any waMemValue would not be translatable except for the special value which NULL this File member
				if (waMemValue is BPM.BusinessEntities.BusinessEntityInstFileReadMemberValue)
				{
					// Do not translate this File member
					return waMemValue;
				}
				else
				{
					return null;
				}
			}
			else if (memType == BPM.BusinessEntities.MemberType.DateTime && waMemValue != null)
			{
				// WA web controller sends datetime fields in ISO8601 format
				return DateTimeUtil.FromDateTimeServerFormat((string)waMemValue);
			}
			else if (memType == BPM.BusinessEntities.MemberType.String && waMemValue == null)
			{
				return "";
			}
			return waMemValue;
		}

		/// <summary>
		/// Builds the web app's view of a case type. Every collection is set to an empty list or
		/// dictionary even when the matching server section is null, so CaseTypeToXml can iterate
		/// over them without null checks. States are grouped by their state type key.
		/// </summary>
		public static WACaseType GetWACaseTypeInfo(Obnevio.BPM.CaseManagement.CaseTypeInfo cti, BPMServerRegistration registration)
		{
			WACaseType waCaseType = new WACaseType(cti.Id.ToString(), cti.Name, cti.Description);

			Obnevio.BPM.CaseManagement.CaseTypeInfo.CaseTypeProps props = cti.Props;
			waCaseType.CaseStateTypes = new List<WACaseStateType>();
			if (props.CaseStates != null)
			{
				foreach (var stateType in props.CaseStates.Keys)
				{
					var caseStates = new List<WACaseState>();
					foreach (var caseState in props.CaseStates[stateType])
					{
						var waCaseState = new WACaseState(caseState.Id.ToString(), caseState.Name, caseState.Description);
						waCaseState.AchievedTime = caseState.AchievedTime;
						caseStates.Add(waCaseState);
					}
					var waCaseStateType = new WACaseStateType(stateType.ToString(), caseStates);
					waCaseType.CaseStateTypes.Add(waCaseStateType);
				}
			}
			waCaseType.AssignableRoles = new List<WACaseRole>();
			if (props.AssignableRoles != null)
			{
				foreach (var role in props.AssignableRoles)
					waCaseType.AssignableRoles.Add(new WACaseRole(role.Id.ToString(), role.Name));
			}
			// CaseTags stays empty here; only the AllowMultiple flag comes from the server's tag
			// info.
			waCaseType.CaseTags = new List<WACaseTag>();
			if (props.CaseTagInfo != null)
			{
				waCaseType.AllowMultipleTags = props.CaseTagInfo.AllowMultiple;
			}

			waCaseType.BusinessEntityModels = new Dictionary<string, IDictionary<string, WAEntityModel>>();
			if (props.BusinessModels != null)
			{
				foreach (var bizPropType in props.BusinessModels.Keys)
				{
					try
					{
						var modelsByName = props.BusinessModels[bizPropType];
						if (modelsByName == null)
							// NOTE: it is a normal case when there are no models of this BizPropType
							continue;

						var waModelsByName = new Dictionary<string, WAEntityModel>();
						foreach (var modelName in modelsByName.Keys)
						{
							var model = modelsByName[modelName];
							// Null models are skipped, as are models GetWAEntityModel could not
							// load (null result), so a name may be missing from the dictionary.
							if (model != null)
							{
								var waModel = CaseManagementHelper.GetWAEntityModel(model, modelName, registration);
								if (waModel != null)
								{
									// Each WA model records which business property type it was
									// listed under, as the enum's name.
									waModel.PropertyType = bizPropType.ToString();
									waModelsByName.Add(modelName, waModel);
								}
							}
						}

						waCaseType.BusinessEntityModels.Add(bizPropType.ToString(), waModelsByName);
					}
					catch (Exception ex)
					{
						// A failure inside one property type is logged, and that type is left out
						// entirely because the Add above is never reached. The remaining types are
						// still processed.
						Logger.LogInformationalException(ex);
					}
				}
			}
			return waCaseType;
		}

		/// <summary>
		/// Builds the XML by string concatenation, not with an XML writer. injectXml is inserted
		/// verbatim as the first content of Root, ahead of CaseView. Name attributes go through
		/// SecurityElement.Escape. State type names and business property type names become element
		/// names directly, so they must be valid XML names.
		/// </summary>
		public static string CaseTypeToXml(WACaseType waCaseType, string injectXml = "")
		{
			//
			//	create OOB xml that represents the case type
			//
			StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("<?xml version =\"1.0\" encoding=\"utf-8\"?>");
			sb.Append("\n<Root xmlns=\"http://bpm.example/caseview\">\n");

			if (!string.IsNullOrEmpty(injectXml))
			{
				sb.Append(injectXml);
			}

			sb.Append("\n<CaseView>");
			sb.Append("\n<CaseStates>");
			foreach (var cst in waCaseType.CaseStateTypes)
			{
				sb.Append("\n\t<" + cst.Name + ">");
				foreach (var cs in cst.CaseStates)
				{
					sb.Append(string.Format("\n\t\t<CaseState Id=\"{0}\" Name=\"{1}\"/>", cs.Id, SecurityElement.Escape(cs.Name)));
				}
				sb.Append("\n\t</" + cst.Name + ">");
			}
			sb.Append("\n</CaseStates>");

			sb.Append("\n<CaseRoles>");
			foreach (var role in waCaseType.AssignableRoles)
			{
				sb.Append(string.Format("\n\t<CaseRole Id=\"{0}\" Name=\"{1}\"/>", role.Id, SecurityElement.Escape(role.Name)));
			}
			sb.Append("\n</CaseRoles>");

			sb.Append("\n<CaseTags>");
			// A bool formats as "True" or "False".
			sb.Append(string.Format("\n\t<TagContent AllowMultiple=\"{0}\">", waCaseType.AllowMultipleTags));
			foreach (var tag in waCaseType.CaseTags)
			{
				sb.Append(string.Format("\n\t\t<CaseTag Id=\"{0}\" Name=\"{1}\"/>", tag.Id, SecurityElement.Escape(tag.Name)));
			}
			sb.Append("\n\t</TagContent>");
			sb.Append("\n</CaseTags>");

			sb.Append("\n<BusinessEntities>");
			foreach (var bizPropType in waCaseType.BusinessEntityModels.Keys)
			{
				sb.Append(string.Format("\n\t<{0}>", bizPropType));
				var models = waCaseType.BusinessEntityModels[bizPropType];
				foreach (var modelKvp in models)
				{
					// EntityName is the dictionary key, which is the model's name within the case
					// type, not the model's own Name.
					sb.Append(string.Format("\n\t\t<BusinessEntity EntityModelId=\"{0}\" EntityName=\"{1}\">", modelKvp.Value.ModelId, SecurityElement.Escape(modelKvp.Key)));
					foreach (var member in modelKvp.Value.Members)
					{
						sb.Append(string.Format("\n\t\t\t<Member MemberId=\"{0}\" MemberName=\"{1}\">", member.Id, SecurityElement.Escape(member.Name)));
						// Member content is the member type's ToString text.
						sb.Append(member.Type.ToString());
						sb.Append("</Member>");
					}
					sb.Append(string.Format("\n\t\t</BusinessEntity>", bizPropType)); // Inside CaseView element
				}
				sb.Append(string.Format("\n\t</{0}>", bizPropType)); // Inside CaseView element
			}
			sb.Append("\n</BusinessEntities>");

			sb.Append("\n</CaseView>");
			sb.Append("\n</Root>");

			return sb.ToString();
		}

		/// <summary>
		/// Returns the default view of the case type transformed with the transition whose name
		/// contains viewType. If none exists, a local XSLT file is uploaded and registered under
		/// the name viewType + ".xslt". If no matching transition exists even then, the first
		/// available transition is used, and an exception is thrown when there are none at all.
		/// </summary>
		public static string QueryCaseView(string repoName, string caseId, string caseTypeId, string viewType, BPMServerRegistration reg)
		{
			string xmlStr;
			var viewInfo = Obnevio.BPM.CaseManagement.CaseViews.GetDefaultCaseView(Guid.Parse(caseTypeId), reg).Result;

			var trans = Obnevio.BPM.CaseManagement.CaseViews.GetViewTransitions(viewInfo.Id, reg).Result;

			// The match is a case-sensitive substring test, so a viewType of "Detail" also matches
			// a transition named "DetailExtra.xslt".
			var uploadTrans = trans.FirstOrDefault(info => info.Props.Name.Contains(viewType));

			if (uploadTrans == null)
			{
				// The folder gets a trailing separator so the prefix check in IsWithinFolder
				// cannot match a sibling folder such as "CaseViewOld".
				string caseViewDir = Path.GetFullPath(HttpContext.Current.Server.MapPath("~/CaseView/"));
				if (!caseViewDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
					caseViewDir += Path.DirectorySeparatorChar;
				string filePath = HttpContext.Current.Server.MapPath("~/CaseView/" + viewType + "/" + caseTypeId + ".xml");
				// Paths that resolve outside the CaseView folder are rejected, for example when
				// viewType contains "..". The case type's own file is tried first, then
				// default.xml for the same view type.
				if (!IsWithinFolder(filePath, caseViewDir) || !File.Exists(filePath))
				{
					// Fall back to the default, global file
					filePath = HttpContext.Current.Server.MapPath("~/CaseView/" + viewType + "/default.xml");
					if (!IsWithinFolder(filePath, caseViewDir) || !File.Exists(filePath))
					{
						throw new Exception("Can't find case " + viewType + " view transformation file");
					}
				}
				// The upload returns a file reference whose identifier is then attached to the
				// view as the transition file.
				var uploadResponse = BPM.Uploads.Uploads.UploadBusinessEntityFile(filePath, new Dictionary<string, string>()
					{{ "Content-Disposition", "inline; filename=\"" + viewType + ".xslt\"" }}, reg).Result;
				var transformInfo = new Obnevio.BPM.CaseManagement.CaseViewUploadInfo();
				transformInfo.Identifier = uploadResponse.Props.FileRef.Identifier;
				var transformResponse = Obnevio.BPM.CaseManagement.CaseViews.UploadTransitionFile(viewInfo.Id, viewType + ".xslt", transformInfo, reg).Result;

				// Transitions are read again so the newly registered one can be found. If its name
				// still does not match, the fallback below applies.
				trans = Obnevio.BPM.CaseManagement.CaseViews.GetViewTransitions(viewInfo.Id, reg).Result;
				uploadTrans = trans.FirstOrDefault(transInfo => transInfo.Props.Name.Contains(viewType));
			}
			if (uploadTrans == null)
			{
				if (trans.Count == 0)
					throw new Exception("No case transformation file available");

				uploadTrans = trans.FirstOrDefault();
			}

			Obnevio.BPM.CaseManagement.TransformedViewInfo transformComplete;
			if (!string.IsNullOrEmpty(caseId))
			{
				// With a case id, the transform is applied to that case's data; without one, it is
				// applied to the view alone. Guid.Parse throws on a malformed caseId.
				transformComplete = Obnevio.BPM.CaseManagement.CaseViews.TransformCaseViewByCase(viewInfo.Id, uploadTrans.Props.Name, Guid.Parse(caseId), reg).Result;
			}
			else
			{
				transformComplete = Obnevio.BPM.CaseManagement.CaseViews.TransformCaseView(viewInfo.Id, uploadTrans.Props.Name, reg).Result;
			}
			xmlStr = transformComplete.Props.Result;
			// Surrounding whitespace is trimmed from the server's result before it is returned.
			xmlStr = xmlStr.Trim();
			return xmlStr;
		}

		/// <summary>
		/// Returns the same instance when it already is a BusinessEntityModelData. Otherwise it
		/// fetches the model and copies its fields one by one into a new data contract. Any
		/// exception gives null.
		/// </summary>
		public static Obnevio.BPM.CaseManagement.BusinessEntityModelData GetModelData(Obnevio.BPM.CaseManagement.IHasEntityModel serverInfo, BPMServerRegistration registration)
		{
			if (serverInfo is Obnevio.BPM.CaseManagement.BusinessEntityModelData)
			{
				return (Obnevio.BPM.CaseManagement.BusinessEntityModelData)serverInfo;
			}

			Obnevio.BPM.CaseManagement.BusinessEntityModelData model = new Obnevio.BPM.CaseManagement.BusinessEntityModelData();
			var dataContract = new Obnevio.BPM.CaseManagement.BusinessEntityModelDC();

			try
			{
				var info = Obnevio.BPM.BusinessEntities.BusinessEntityModels.Get(serverInfo.ModelId, registration).Result;

				//
				// Normally should use AutoMapper here. But we don't have control over the third-party DLLs; they couldn't be added
				// as library's nuget packages.
				//
				dataContract.BusinessUnitId = info.Props.BusinessUnitId;
				dataContract.EntityName = info.Props.EntityName;
				dataContract.EventStrategyType = info.Props.EventStrategyType;
				dataContract.ExtensionProperties = info.Props.ExtensionProperties;
				dataContract.Id = info.Props.Id;
				dataContract.Members = info.Props.Members;
				dataContract.Namespace = info.Props.Namespace;
				dataContract.ReferenceMembers = info.Props.ReferenceMembers;
				dataContract.RuleId = info.Props.RuleId;
				dataContract.SourceId = info.Props.SourceId;
				dataContract.SourceType = info.Props.SourceType;
				dataContract.TenantId = info.Props.TenantId;
				dataContract.Version = info.Props.Version;
			}
			catch (Exception)
			{
				return null;
			}

			model.BusinessEntityModel = dataContract;

			return model;
		}

		/// <summary>
		/// Copies the instance's properties field by field into a data contract, with no server
		/// call. It throws NullReferenceException when instanceInfo or its Props is null.
		/// </summary>
		public static BPM.BusinessEntities.BusinessEntityInstanceDC GetEntityInstanceDC(Obnevio.BPM.BusinessEntities.BusinessEntityInstanceInfo instanceInfo)
		{
			var data = new BPM.BusinessEntities.BusinessEntityInstanceDC();

			//
			// Normally should use AutoMapper here. But we don't have control over the third-party DLLs; they couldn't be added
			// as library's nuget packages.
			//
			data.BusinessUnitId = instanceInfo.Props.BusinessUnitId;
			data.Description = instanceInfo.Props.Description;
			data.EntityModelId = instanceInfo.Props.EntityModelId;
			data.EntityName = instanceInfo.Props.EntityName;
			data.EventStrategyType = instanceInfo.Props.EventStrategyType;
			data.ExtensionProperties = instanceInfo.Props.ExtensionProperties;
			data.Id = instanceInfo.Props.Id;
			data.MemberValues = instanceInfo.Props.MemberValues;
			data.Namespace = instanceInfo.Props.Namespace;
			data.ReferenceMemberValues = instanceInfo.Props.ReferenceMemberValues;
			data.RuleId = instanceInfo.Props.RuleId;
			data.SourceId = instanceInfo.Props.SourceId;
			data.SourceType = instanceInfo.Props.SourceType;
			data.TenantId = instanceInfo.Props.TenantId;
			data.Version = instanceInfo.Props.Version;

			return data;
		}

		/// <summary>
		/// Builds a server registration from the configured URL and the account id in the current
		/// claims. It needs an active HttpContext.
		/// </summary>
		public static BPMServerRegistration RegisterBPMServer()
		{
			string bpmServerUri = WAConfigHelper.GetConfiguration().BPMServerSettings.Url;

			bool isSecure = false;
			if (bpmServerUri.IndexOf("://") > -1)
			{
				isSecure = bpmServerUri.Substring(0, bpmServerUri.IndexOf("://")).Equals("https");
				bpmServerUri = bpmServerUri.Substring(bpmServerUri.IndexOf("://") + 3);
			}

			CookieCollection serverCookies = new CookieCollection();
			HttpCookieCollection cookieCollection = HttpContext.Current.Request.Cookies;
			for (int i = 0; i < cookieCollection.Count; i++)
			{
				HttpCookie c = cookieCollection.Get(i);
				Cookie cookie = new Cookie();
				cookie.Domain = HttpContext.Current.Request.Url.Host;
				cookie.Expires = c.Expires;
				cookie.Name = c.Name;
				cookie.Path = c.Path;
				cookie.Secure = c.Secure;
				cookie.Value = c.Value;
				serverCookies.Add(cookie);
			}

			return new BPMServerRegistration(bpmServerUri, ClaimsReader.GetCurrentClaims().AccountId, "bpmuser", "<BPM_PASSWORD>", isSecure);
		}

		/// <summary>
		/// Returns the tag ids as strings, or an empty array when the case has no tag collection.
		/// </summary>
		public static string[] GetTagsArray(BPM.CaseManagement.CaseListInfo.CaseListProps caseProps)
		{
			var lsTags = new List<string>();
			if (caseProps.CaseTags != null)
			{
				foreach (var tag in caseProps.CaseTags)
					lsTags.Add(tag.Id.ToString());
			}
			return lsTags.ToArray();
		}

		/// <summary>
		/// object.Equals is true when both values are null; otherwise it calls the first value's
		/// Equals. Boxed ints 5 and 5 are equal, but int 5 and long 5 are not.
		/// </summary>
		public static bool AreMemberValuesEqual(Obnevio.BPM.BusinessEntities.BusinessEntityInstWriteMemberData a, Obnevio.BPM.BusinessEntities.BusinessEntityInstWriteMemberData b)
		{
			return object.Equals(a.MemberValue, b.MemberValue);
		}

		/// <summary>
		/// Load Case listing filter xml into the Filter Structure
		/// </summary>
		/// <param name="filterXml"></param>
		/// <returns></returns>
		public static List<Filter> FilterStringToFilter(string filterXml)
		{
			// Null or empty input gives null rather than an empty list. Each /Filters/Filter
			// element is expected to hold Operand1, Operand1IsConstant, Operand1Type, the same
			// three for Operand2, and CompareType; any of them may be missing.
			if (string.IsNullOrEmpty(filterXml))
				return null;
			List<Filter> filters = new List<Filter>();
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(filterXml);
			System.Xml.XPath.XPathNodeIterator it = xmlDoc.CreateNavigator().Select("/Filters/Filter");
			while (it.MoveNext())
			{
				Filter filter = new Filter();
				// Runs twice, reading the "Operand1..." elements and then the "Operand2..."
				// elements.
				for (int i = 1; i <= 2; i++)
				{
					Operand op = new Operand();
					System.Xml.XPath.XPathNodeIterator nodeIter = it.Current.Select("Operand" + i.ToString());
					if (nodeIter.MoveNext())
					{
						op.StrVal = nodeIter.Current.Value;
					}
					nodeIter = it.Current.Select("Operand" + i.ToString() + "IsConstant");
					if (nodeIter.MoveNext())
					{
						// A missing or unreadable IsConstant element leaves the operand
						// non-constant, so StrVal is treated as a datum name.
						op.IsConstant = StringUtil.GetBooleanValue(nodeIter.Current.Value, false);
					}
					BPM.BusinessEntities.MemberType memberType = BPM.BusinessEntities.MemberType.String;
					nodeIter = it.Current.Select("Operand" + i.ToString() + "Type");
					if (nodeIter.MoveNext())
					{
						// TryParse writes the enum's zero value into memberType when parsing
						// fails, so an unrecognized type text does not keep the String default.
						Enum.TryParse(nodeIter.Current.Value, out memberType);
					}
					op.Type = GetDataTypeFromMemberType(memberType);
					if (i == 1)
						filter.Operand1 = op;
					else
						filter.Operand2 = op;
				}
				CompareType compareType = CompareType.StringMatches;
				var nodeIter1 = it.Current.Select("CompareType");
				if (nodeIter1.MoveNext())
				{
					// As with the member type, an unparsable CompareType becomes the enum's zero
					// value, while a missing element keeps StringMatches.
					Enum.TryParse(nodeIter1.Current.Value, out compareType);
				}
				filter.CompareType = compareType;
				filters.Add(filter);
			}
			return filters;
		}

		/// <summary>
		/// Evaluate the filter for a single instance or record
		/// </summary>
		/// <param name="caseListing"></param>
		/// <param name="filters"></param>
		/// <returns></returns>
		public static bool EvaluateFilter(SingleCaseListing caseListing, List<Filter> filters)
		{
			// The filters are ANDed: evaluation stops at the first one that fails, and a null or
			// empty list accepts every listing.
			if (filters == null || filters.Count == 0)
				return true;
			foreach (Filter f in filters)
			{
				if (!EvaluateSingleFilterExpression(caseListing, f))
					return false;
			}
			return true;
		}

		/// <summary>
		/// For saving the case listing filter for a particular case type
		/// </summary>
		/// <param name="userSettingsObj"></param>
		/// <param name="caseTypeId"></param>
		/// <param name="filterName"></param>
		/// <param name="filterXml"></param>
		/// <param name="overwrite"></param>
		/// <returns></returns>
		public static bool SaveCaseFilterXML(WAUserSettings userSettingsObj, string caseTypeId, string filterName, string filterXml, bool overwrite)
		{
			// Lower-casing makes lookups match regardless of how the id is cased. A null
			// caseTypeId throws NullReferenceException.
			caseTypeId = caseTypeId.ToLower(); // always use lower case for storage;
			string annotationXml = userSettingsObj.GetUserAttribute("[SETTINGS]CaseFiltersXml", true);
			if (string.IsNullOrEmpty(annotationXml))
			{
				// The first save seeds a document with an empty Case element for this type.
				annotationXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><SavedFilters><Case type=\"" + caseTypeId + "\"></Case></SavedFilters>";
			}
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(annotationXml);
			// Existing names match case-insensitively (see FindFilterByName).
			XmlNode filterNameNode = FindFilterByName(caseTypeId, xmlDoc, filterName);
			if (filterNameNode == null)
			{
				XmlNode parentRoot = xmlDoc.SelectSingleNode("/SavedFilters");
				if (parentRoot.HasChildNodes)
				{
					XmlNode caseTypeNode = xmlDoc.SelectSingleNode("/SavedFilters/Case[@type='" + caseTypeId + "']");
					if (caseTypeNode == null)
					{
						//create if not exist
						caseTypeNode = xmlDoc.CreateNode(XmlNodeType.Element, "Case", "");
						// The navigator starts on the new element itself. MoveToChild finds no
						// child and leaves it there, so CreateAttribute sets "type" on this Case
						// element; the same pattern sets "name" on the SavedFilter below.
						System.Xml.XPath.XPathNavigator navi = caseTypeNode.CreateNavigator();
						navi.MoveToChild("Case", "");
						navi.CreateAttribute("", "type", "", caseTypeId);
						parentRoot.AppendChild(caseTypeNode);
					}
					filterNameNode = xmlDoc.CreateNode(XmlNodeType.Element, "SavedFilter", "");
					System.Xml.XPath.XPathNavigator navi1 = filterNameNode.CreateNavigator();
					navi1.MoveToChild("SavedFilter", "");
					navi1.CreateAttribute("", "name", "", filterName);
					// InnerXml parses filterXml as child content, so malformed XML throws
					// XmlException before anything is stored.
					filterNameNode.InnerXml = filterXml;
					caseTypeNode.AppendChild(filterNameNode);
				}
			}
			else
			{
				// When the name already exists, overwrite replaces the stored content; without
				// overwrite a localized "already exists" exception is thrown and nothing is saved.
				if (overwrite) //update XML as filter already exists
				{
					//Remove previous nodes of te filter before inserting the new nodes
					filterNameNode.RemoveAll();
					filterNameNode.InnerXml = filterXml;
				}
				else
				{
					throw new Exception(Resources.StringTable.GetString("FILTER_NAME_ALREADY_EXISTS"));
				}
			}
			// The whole document is written back into the attribute, and Update persists the
			// settings.
			userSettingsObj.SetXmlAttribute("[SETTINGS]CaseFiltersXml", xmlDoc.OuterXml);
			userSettingsObj.Update();
			return true;
		}

		/// <summary>
		/// Load list of all available saved filters name for a particular case type id
		/// </summary>
		/// <param name="userSettingsObj"></param>
		/// <param name="caseTypeId"></param>
		/// <returns></returns>
		public static List<string> GetAvailableCaseFilterNames(WAUserSettings userSettingsObj, string caseTypeId)
		{
			// Returns null, not an empty list, when there are no settings, no SavedFilters root,
			// no element for the case type, or no saved filters. Otherwise it returns the names in
			// document order.
			List<string> availableFilterNames = new List<string>();
			caseTypeId = caseTypeId.ToLower(); //always use lower case as stored;
			string annotationXml = userSettingsObj.GetUserAttribute("[SETTINGS]CaseFiltersXml", true);
			if (string.IsNullOrEmpty(annotationXml))
				return null;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(annotationXml);
			XmlNode parentRoot = xmlDoc.SelectSingleNode("/SavedFilters");
			if (parentRoot == null || !parentRoot.HasChildNodes)
				return null;
			XmlNode caseTypeNode = xmlDoc.SelectSingleNode("/SavedFilters/Case[@type='" + caseTypeId + "']");
			if (caseTypeNode == null || !caseTypeNode.HasChildNodes)
				return null;
			foreach (XmlNode childNode in caseTypeNode.ChildNodes)
			{
				XmlAttributeCollection attributeCollection = childNode.Attributes;
				for (int j = 0; j < attributeCollection.Count; j++)
				{
					if (attributeCollection[j].Name.Equals("name"))
						availableFilterNames.Add(attributeCollection[j].Value);
				}

			}
			return availableFilterNames;
		}

		/// <summary>
		/// For loading the saved XML filter for a particular case type id by name
		/// </summary>
		/// <param name="userSettingsObj"></param>
		/// <param name="caseTypeId"></param>
		/// <param name="filterName"></param>
		/// <returns></returns>
		public static string GetFilterXmlByName(WAUserSettings userSettingsObj, string caseTypeId, string filterName)
		{
			// Returns the inner XML stored by SaveCaseFilterXML for this filter name (matched
			// case-insensitively), or null when it is not found.
			caseTypeId = caseTypeId.ToLower(); // always use lower case for storage;
			string annotationXml = userSettingsObj.GetUserAttribute("[SETTINGS]CaseFiltersXml", true);
			if (string.IsNullOrEmpty(annotationXml))
			{
				return null; //filter not found;
			}
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(annotationXml);
			XmlNode filterNameNode = FindFilterByName(caseTypeId, xmlDoc, filterName);
			if (filterNameNode == null)
				return null;
			return filterNameNode.InnerXml;
		}

		/// <summary>
		/// Maps a member type to the type name set on filter operands. Decimal maps to "int", as
		/// Integer does, and both reference kinds map to "object". Any unlisted value returns its
		/// enum name.
		/// </summary>
		public static string GetDataTypeFromMemberType(BPM.BusinessEntities.MemberType type)
		{
			switch (type)
			{
				case BPM.BusinessEntities.MemberType.Byte:
					{
						return "byte";
					}
				case BPM.BusinessEntities.MemberType.Integer:
					{
						return "int";
					}
				case BPM.BusinessEntities.MemberType.String:
					{
						return "string";
					}
				case BPM.BusinessEntities.MemberType.DateTime:
					{
						return "DateTime";
					}
				case BPM.BusinessEntities.MemberType.Decimal:
					{
						return "int";
					}
				case BPM.BusinessEntities.MemberType.Boolean:
					{
						return "bool";
					}
				case BPM.BusinessEntities.MemberType.Enum:
					{
						return "List";
					}
				case BPM.BusinessEntities.MemberType.File:
					{
						return "File";
					}
				case BPM.BusinessEntities.MemberType.ObjectReference:
					{
						return "object";
					}
				case BPM.BusinessEntities.MemberType.TableReference:
					{
						return "object";
					}
				case BPM.BusinessEntities.MemberType.Location:
					{
						return "Location";
					}
				default:
					return type.ToString();
			}
		}

		/// <summary>
		///   Deep Clone an object using Serialization / Deserialization
		/// </summary>
		public static T CloneJson<T>(T source)
		{
			// Don't serialize a null object, simply return the default for that object
			if (ReferenceEquals(source, null))
			{
				return default(T);
			}

			// Replace makes the deserializer create new collections instead of adding to ones a
			// constructor has already filled, so such lists are not doubled in the clone.
			JsonSerializerSettings deserializeSettings = new JsonSerializerSettings
			{ ObjectCreationHandling = ObjectCreationHandling.Replace };

			// Only what Json.NET serializes survives the round trip, and the result is built as T.
			return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source), deserializeSettings);
		}

		/// <summary>
		/// Resolves both operands and then compares them. A constant operand uses its StrVal text;
		/// a non-constant StrVal names a datum read from the listing. The resolved values are
		/// written into the filter's own Operand.Val, so every call overwrites the values left by
		/// the previous listing. Example: Operand1 "Priority" (not constant) reads "3", Operand2
		/// constant "5", and LessThan returns true.
		/// </summary>
		private static bool EvaluateSingleFilterExpression(SingleCaseListing caseListing, Filter filter)
		{
			if (filter == null)
				return true;
			switch (filter.CompareType)
			{
				// For numeric comparisons both values must parse as int; otherwise the listing
				// fails this filter.
				case CompareType.Equals:
				case CompareType.DoesNotEqual:
				case CompareType.LessThan:
				case CompareType.GreaterThan:
					{
						int numeric = 0;
						if (filter.Operand1.IsConstant)
						{
							if (int.TryParse(filter.Operand1.StrVal, out numeric))
								filter.Operand1.Val = numeric;
							else
								return false;
						}
						else if (int.TryParse(caseListing.GetDatumAsString(filter.Operand1.StrVal), out numeric))
							filter.Operand1.Val = numeric;
						else
							return false;
						if (filter.Operand2.IsConstant)
						{
							if (int.TryParse(filter.Operand2.StrVal, out numeric))
								filter.Operand2.Val = numeric;
							else
								return false;
						}
						else if (int.TryParse(caseListing.GetDatumAsString(filter.Operand2.StrVal), out numeric))
							filter.Operand2.Val = numeric;
						else
							return false;
						break;
					}
				//
				//	else cast to string
				//
				case CompareType.StringMatches:
				case CompareType.StringContains:
				case CompareType.StringDoesNotContain:
				// Before, After and every other type not listed above take this branch and keep
				// string values; Before and After parse them as DateTime below.
				default:
					{
						filter.Operand1.Val = filter.Operand1.IsConstant ? filter.Operand1.StrVal :
							caseListing.GetDatumAsString(filter.Operand1.StrVal);
						filter.Operand2.Val = filter.Operand2.IsConstant ? filter.Operand2.StrVal :
							caseListing.GetDatumAsString(filter.Operand2.StrVal);
						break;
					}
			}

			//Now evaluate the filter for this single listing
			if (filter.CompareType == CompareType.StringContains)
			{
				// The test is case-insensitive with the invariant culture, so "Urgent Case"
				// contains "case".
				return filter.Operand1.Val.ToString().IndexOf(filter.Operand2.Val.ToString(),
					StringComparison.InvariantCultureIgnoreCase) >= 0;
			}
			else if (filter.CompareType == CompareType.StringDoesNotContain)
			{
				return filter.Operand1.Val.ToString().IndexOf(filter.Operand2.Val.ToString(),
					StringComparison.InvariantCultureIgnoreCase) < 0;
			}
			else if (filter.CompareType == CompareType.StringMatches)
			{
				return string.Equals(filter.Operand1.Val.ToString(),
					filter.Operand2.Val.ToString(), StringComparison.InvariantCultureIgnoreCase);
			}
			else if (filter.CompareType == CompareType.StringDoesNotMatch)
			{
				return !string.Equals(filter.Operand1.Val.ToString(),
					filter.Operand2.Val.ToString(), StringComparison.InvariantCultureIgnoreCase);
			}
			else if (filter.CompareType == CompareType.Equals)
			{
				return (int)filter.Operand1.Val == (int)filter.Operand2.Val;
			}
			else if (filter.CompareType == CompareType.DoesNotEqual)
			{
				return (int)filter.Operand1.Val != (int)filter.Operand2.Val;
			}
			else if (filter.CompareType == CompareType.GreaterThan)
			{
				return ((int)filter.Operand1.Val).CompareTo((int)filter.Operand2.Val) > 0;
			}
			else if (filter.CompareType == CompareType.LessThan)
			{
				return ((int)filter.Operand1.Val).CompareTo((int)filter.Operand2.Val) < 0;
			}
			else if (filter.CompareType == CompareType.Before)
			{
				DateTime d1, d2;
				// DateTime.TryParse uses the current culture, and a value that fails to parse
				// makes the result false.
				return DateTime.TryParse(Convert.ToString(filter.Operand1.Val), out d1) && DateTime.TryParse(Convert.ToString(filter.Operand2.Val), out d2) && d1 < d2;
			}
			else if (filter.CompareType == CompareType.After)
			{
				DateTime d1, d2;
				return DateTime.TryParse(Convert.ToString(filter.Operand1.Val), out d1) && DateTime.TryParse(Convert.ToString(filter.Operand2.Val), out d2) && d1 > d2;
			}
			else
			{
				// A compare type with no branch here rejects the listing.
				return false;
			}
		}

		/// <summary>
		/// Resolves the path to its full form and checks, ignoring case, that it starts with
		/// folder. The folder should end with a separator so that sibling folders sharing the
		/// prefix do not match.
		/// </summary>
		private static bool IsWithinFolder(string path, string folder)
		{
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns the first child of the case type's element whose "name" attribute equals
		/// filterName, comparing with current-culture ToLower. It returns null when the case type
		/// element is missing or empty, or when no name matches.
		/// </summary>
		private static XmlNode FindFilterByName(string caseTypeId, XmlDocument xmlDoc, string filterName)
		{
			XmlNode caseTypeNode = xmlDoc.SelectSingleNode("/SavedFilters/Case[@type='" + caseTypeId + "']");
			if (caseTypeNode != null && caseTypeNode.HasChildNodes)
			{
				XmlNodeList childNodes = caseTypeNode.ChildNodes;
				for (int i = 0; i < childNodes.Count; i++)
				{
					XmlAttributeCollection attributeCollection = childNodes[i].Attributes;
					for (int j = 0; j < attributeCollection.Count; j++)
					{
						if (attributeCollection[j].Name.Equals("name") && attributeCollection[j].Value.ToLower().Equals(filterName.ToLower()))
						{
							return childNodes[i];
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A member value of the BPM server as the web app's pages take it: a time in the server's
		/// format (ISO 8601), a null String as "", anything else as it is.
		/// </summary>
		public static object TranslateToWAMemberValue(BPM.BusinessEntities.MemberType memType, object memValue)
		{
			// The value's runtime type is tested before memType, so any DateTime is formatted with
			// the round-trip "o" pattern and invariant culture, whatever type is passed.
			if (memValue is DateTime)
			{
				return ((DateTime)memValue).ToString("o", System.Globalization.CultureInfo.InvariantCulture);
			}
			if (memType == BPM.BusinessEntities.MemberType.String && memValue == null)
			{
				return "";
			}
			return memValue;
		}
	}
}
