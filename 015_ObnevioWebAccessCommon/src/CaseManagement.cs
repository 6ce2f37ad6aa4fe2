/*
 * Defines serializable data carriers that describe cases for the web layer. WAEntity supplies id,
 * name, description and an untyped value, and the case, case type, role, tag, state, plan, task,
 * event report and member types build on it; filter, operand and property-definition shapes stand
 * alongside. Constructors marked JsonConstructor create the collection properties empty, while
 * most parameterless constructors leave them null. SingleCaseListing holds the logic: GetDatum
 * resolves a column code either from case properties (CASE_ prefix) or from a member of a business
 * entity instance (ENTITY_ prefix), loading each entity model once and caching every answer, null
 * included, per column code. EntryAndCaseListing pairs such a case listing with an entry listing
 * as one row.
 */
using Obnevio.BPM;
using Obnevio.BPM.BusinessEntities;
using Obnevio.BPM.CaseManagement;
using static Obnevio.BPM.CaseManagement.CaseListInfo;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
namespace Obnevio.WebAccess.Common
{
    [Serializable]
    public class WAEntity
    {
        public WAEntity()
        { }

        public WAEntity(string id)
        {
            Id = id;
        }

        public WAEntity(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public WAEntity(string id, string name, string description)
        {
            Id = id;
            Name = name;
            Description = description;
        }

        public string Name { get; set; }

        public string Id { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Value is untyped; GetDatum returns it directly as the column value when it reads an
        /// entity member.
        /// </summary>
        public object Value { get; set; }
    }

    [Serializable]
    public class WAEntityModel
    {
        public WAEntityModel()
        { }

        /// <summary>
        /// Only the constructors that take a model id create Members and set HasInstanceInfoForId
        /// to ""; the parameterless one leaves both null.
        /// </summary>
        public WAEntityModel(string modelId)
        {
            ModelId = modelId;
            Members = new List<WAMemberData>();
            HasInstanceInfoForId = "";
        }

        public WAEntityModel(string modelId, string name)
        {
            ModelId = modelId;
            Name = name;
            Members = new List<WAMemberData>();
            HasInstanceInfoForId = "";
        }

        public string ModelId { get; set; }

        public string Name { get; set; }

        public List<WAMemberData> Members { get; set; }

        public string PropertyType { get; set; }

        public string HasInstanceInfoForId { get; set; }
    }

    [Serializable]
    public class WAMemberData : WAEntity
    {
        public WAMemberData()
        { }

        public WAMemberData(string id, string name) : base(id, name)
        { }

        public MemberType Type { get; set; }

        public string ModelId { get; set; }
    }

    [Serializable]
    public class WACase : WAEntity
    {
        public WACase()
            : base()
        { }

        /// <summary>
        /// Only this constructor creates the plan and dependency collections; the parameterless one
        /// leaves them null.
        /// </summary>
        public WACase(string id, string name, string description)
            : base(id, name, description)
        {
            CasePlans = new List<WACasePlan>();
            CaseDependencyFrom = new List<WACase>();
            CaseDependencyTo = new List<WACase>();
        }

        public WACaseType CaseType { get; set; }

        public int LfEntryId { get; set; }

        public string LfRepositoryId { get; set; }

        public WAEntity ActiveState { get; set; }

        public ICollection<WACasePlan> CasePlans { get; set; }

        public string CaseTitleHtml { get; set; }

        public ICollection<WACase> CaseDependencyFrom { get; set; }

        public ICollection<WACase> CaseDependencyTo { get; set; }

    }

    [Serializable]
    public class CaseHtml
    {
        public string CaseHeaderHtml { get; set; }
        public string CasePanelHtml { get; set; }
        public CaseHtml() { }   // Used by deserializer
    }


    [Serializable]
    public class WAEventReport : WAEntity
    {
        public WAEventReport()
            : base()
        { }

        public WAEventReport(string id, string name, string description)
            : base(id, name, description)
        { }

        public string Actor { get; set; }

        public DateTime Timestamp { get; set; }

        public string EventFilterType { get; set; }
    }

    [Serializable]
    public class WAChangeInfo
    {
        /// <summary>
        /// ChangeFormatter stores the text looked up from the string table, not the key; this
        /// overload always uses the default property-changed key.
        /// </summary>
        public WAChangeInfo(string propName, object oldVal, object newVal)
        {
            this.PropName = propName;
            this.OldVal = oldVal;
            this.NewVal = newVal;
            this.ChangeFormatter = StringTable.GetString("PROPERTY_CHANGED_FORMATTER");
        }

        public WAChangeInfo(string propName, object oldVal, object newVal, string changeFormatterKey)
        {
            this.PropName = propName;
            this.OldVal = oldVal;
            this.NewVal = newVal;
            this.ChangeFormatter = StringTable.GetString(changeFormatterKey);
        }

        public string PropName { get; set; }

        public object OldVal { get; set; }

        public object NewVal { get; set; }

        public string ChangeFormatter { get; set; }
    }


    [Serializable]
    public class WACaseType : WAEntity
    {
        public WACaseType() : base()
        { }

        /// <summary>
        /// Json.NET builds instances through this constructor, matching id and name from the JSON,
        /// so the four collections exist empty before any other properties are set.
        /// </summary>
        [JsonConstructor]
        public WACaseType(string id, string name)
            : base(id, name)
        {
            BusinessEntityModels = new Dictionary<string, IDictionary<string, WAEntityModel>>();
            CaseStateTypes = new List<WACaseStateType>();
            AssignableRoles = new List<WACaseRole>();
            CaseTags = new List<WACaseTag>();
        }

        public WACaseType(string id, string name, string description)
            : base(id, name, description)
        {
            BusinessEntityModels = new Dictionary<string, IDictionary<string, WAEntityModel>>();
            CaseStateTypes = new List<WACaseStateType>();
            AssignableRoles = new List<WACaseRole>();
            CaseTags = new List<WACaseTag>();
        }

        public IDictionary<string, IDictionary<string, WAEntityModel>> BusinessEntityModels { get; set; }

        public ICollection<WACaseStateType> CaseStateTypes { get; set; }

        public ICollection<WACaseRole> AssignableRoles { get; set; }

        public ICollection<WACaseTag> CaseTags { get; set; }

        public bool AllowMultipleTags { get; set; }

        public string HasCaseInstanceInfoForId { get; set; }
    }

    [Serializable]
    public class WACaseRole : WAEntity
    {
        public WACaseRole()
            : base()
        { }

        [JsonConstructor]
        public WACaseRole(string id, string name)
            : base(id, name)
        { }
    }

    [Serializable]
    public class WACaseTag : WAEntity
    {
        public WACaseTag()
        { }

        [JsonConstructor]
        public WACaseTag(string id, string name)
            : base(id, name)
        { }

        public WACaseTag(string id, string name, string description)
            : base(id, name, description)
        { }

        public bool CaseHasTag { get; set; }
    }

    [Serializable]
    public class WACaseStateType
    {
        public WACaseStateType()
        { }

        [JsonConstructor]
        public WACaseStateType(string name)
        {
            this.Name = name;
            this.CaseStates = new List<WACaseState>();
        }

        /// <summary>
        /// The given collection is stored as passed, not copied, so later changes to it are visible
        /// here.
        /// </summary>
        public WACaseStateType(string name, ICollection<WACaseState> caseStates)
        {
            this.Name = name;
            this.CaseStates = caseStates;
        }

        public string Name { get; set; }

        public ICollection<WACaseState> CaseStates { get; set; }
    }

    [Serializable]
    public class WACaseState : WAEntity
    {
        public WACaseState()
        { }

        [JsonConstructor]
        public WACaseState(string id, string name, string description)
            : base(id, name, description)
        { }

        public WACaseState(string id, string name, string description, DateTime achievedTime)
            : base(id, name, description)
        {
            this.AchievedTime = achievedTime;
        }

        public WACaseState(string id, string name, string description, DateTime achievedTime, bool isActive)
            : base(id, name, description)
        {
            this.AchievedTime = achievedTime;
            this.IsActive = isActive;
        }

        public DateTime AchievedTime { get; set; }

        public bool IsActive { get; set; }
    }

    [Serializable]
    public class WACasePlan : WAEntity
    {
        public WACasePlan()
        { }

        [JsonConstructor]
        public WACasePlan(string id, string name)
            : base(id, name)
        {
            this.Inputs = new Dictionary<string, object>();
            this.Outputs = new Dictionary<string, object>();
        }

        public WACasePlan(string id, string name, string description)
            : base(id, name, description)
        {
            this.Inputs = new Dictionary<string, object>();
            this.Outputs = new Dictionary<string, object>();
        }

        public Dictionary<string, object> Inputs { get; set; }

        public Dictionary<string, object> Outputs { get; set; }
    }

    [Serializable]
    public class WACaseTask : WAEntity
    {
        public WACaseTask()
        { }

        [JsonConstructor]
        public WACaseTask(string id, string name) : base(id, name)
        {
            TaskInfo = new Dictionary<string, object>();
        }

        public Dictionary<string, object> TaskInfo { get; set; }
    }

    /// <summary>
    /// Wraps one case's CaseListProps and produces column values on demand, computing each column
    /// code once per instance.
    /// </summary>
    public class SingleCaseListing
    {
        /// <summary>
        /// Caches entity models by the property-name part of ENTITY_ codes, so several columns that
        /// read the same entity need only one GetWAEntity call.
        /// </summary>
        private Dictionary<string, WAEntityModel> m_entities;
        /// <summary>
        /// Caches every GetDatum result by full column code, including null results from failed
        /// lookups.
        /// </summary>
        private IDictionary<string, object> m_columnData;

        public SingleCaseListing(CaseListProps props)
        {
            Props = props;
            m_columnData = new Dictionary<string, object>();
            m_entities = new Dictionary<string, WAEntityModel>();
        }

        public CaseListProps Props { get; set; }

        public string GetDatumAsString(string colCode)
        {
            object val = GetDatum(colCode);

            // A null value, whether the column is unknown or its lookup failed, becomes "".
            return (val == null) ? "" : val.ToString();
        }

        public object GetDatum(string colCode)
        {
            object returnObj = null;
            try
            {
                // A cached code returns here, before the Add at the end, which would throw for a
                // key already present.
                if (m_columnData.ContainsKey(colCode))
                {
                    return m_columnData[colCode];
                }
                else if (colCode.StartsWith("CASE_"))
                {
                    // For example "CASE_DisplayName" gives "DisplayName".
                    String curCode = colCode.Substring(5);     // "CASE_".Length
                    CaseManagementHelper helper = new CaseManagementHelper();
                    // Only names in the helper's CasePropNameMap are read from Props; a mapped
                    // name that none of the branches below matches yields null. "Icon" is tried
                    // only when it is not in the map.
                    if (helper.CasePropNameMap.ContainsKey(curCode))
                    {
                        if (curCode.Equals("CaseTypeId"))
                        {
                            returnObj = Props.CaseTypeId;
                        }
                        else if (curCode.Equals("CaseTypeName"))
                        {
                            returnObj = Props.CaseTypeName;
                        }
                        else if (curCode.Equals("CreatedTime"))
                        {
                            returnObj = Props.CreatedTime;
                        }
                        else if (curCode.Equals("CurrentActiveStateId"))
                        {
                            returnObj = Props.CurrentActiveStateId;
                        }
                        else if (curCode.Equals("CurrentLfEntryId"))
                        {
                            returnObj = Props.CurrentLfEntryId;
                        }
                        else if (curCode.Equals("CurrentLfRepositoryId"))
                        {
                            returnObj = Props.CurrentLfRepositoryId;
                        }
                        else if (curCode.Equals("Description"))
                        {
                            returnObj = Props.Description;
                        }
                        else if (curCode.Equals("DisplayId"))
                        {
                            returnObj = Props.DisplayId;
                        }
                        else if (curCode.Equals("DisplayName"))
                        {
                            returnObj = Props.DisplayName;
                        }
                        else if (curCode.Equals("DueDateTime"))
                        {
                            returnObj = Props.DueDateTime;
                        }
                        else if (curCode.Equals("Id"))
                        {
                            returnObj = Props.Id;
                        }
                        else if (curCode.Equals("Name"))
                        {
                            returnObj = Props.Name;
                        }
                        else if (curCode.Equals("TenantId"))
                        {
                            returnObj = Props.TenantId;
                        }
                        else if (curCode.Equals("CaseTags"))
                        {
                            returnObj = CaseManagementHelper.GetTagsArray(Props);
                        }
                    }
                    else if (curCode.Equals("Icon"))
                    {
                        BPMServerRegistration bpmServer = CaseManagementHelper.RegisterBPMServer();
                        // Result blocks until the asynchronous call returns the signed logo URI;
                        // any exception it raises lands in the catch below and caches null for
                        // this code.
                        returnObj = Cases.GetCaseLogoUriSigned(Props.Id, CaseLogoType.Round, bpmServer).Result.Url;
                    }
                }
                else if (colCode.StartsWith("ENTITY_"))
                {
                    // The column code has the form ENTITY_[propertyName]_[memberName].
                    char[] splitDelimiter = { '_' };
                    // Splits on every underscore, so "ENTITY_Customer_Name" gives three parts,
                    // while a property or member name that itself contains an underscore gives
                    // more and the code yields null.
                    string[] codeParts = colCode.Split(splitDelimiter);
                    if (codeParts.Length == 3)
                    {
                        BPMServerRegistration bpmServer = CaseManagementHelper.RegisterBPMServer();
                        string entityId = codeParts[1];
                        WAEntityModel entity = null;
                        // When no business entity instance has a matching property name, entity
                        // stays null and is not cached, so the member loop below throws and the
                        // catch stores null for this column; another code for the same entity
                        // repeats the search.
                        if (!m_entities.ContainsKey(entityId))
                        {
                            var instanceArray = Props.BusinessEntityInstances;
                            foreach (CaseBusinessEntityInstanceTable cBusInstance in instanceArray)
                            {
                                if (cBusInstance.PropertyName.Equals(entityId))
                                {
                                    entity = CaseManagementHelper.GetWAEntity(cBusInstance.BusinessEntityModelId, cBusInstance.Id, "", bpmServer);
                                    m_entities.Add(entityId, entity);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            entity = m_entities[entityId];
                        }
                        // The first member whose Name equals the third part supplies the value;
                        // with no match the result stays null.
                        foreach (WAMemberData mem in entity.Members)
                        {
                            if (mem.Name.Equals(codeParts[2]))
                            {
                                returnObj = mem.Value;
                                break;
                            }
                        }
                    }
                }
            }         
            catch (Exception ex)
            {
                // Every failure is only logged, and the method goes on to cache and return null.
                Logger.LogInformationalException(ex);
            }
            // Because the Add sits after the try, failed lookups are cached as well, so each
            // column code is computed at most once per instance.
            m_columnData.Add(colCode, returnObj);
            return returnObj;

        }
    }

 
    [Serializable]
    public class EntryAndCaseListing
    {
        /// <summary>
        /// One row of a case listing; ActiveCaseListing.Clear disposes the EntryListing half of
        /// each row.
        /// </summary>
        public EntryAndCaseListing(SingleEntryListing entryListing, SingleCaseListing caseListing)
        {
            EntryListing = entryListing;
            CaseListing = caseListing;
        }
        public SingleEntryListing EntryListing { get; set; }

        public SingleCaseListing CaseListing { get; set; }
    }

    [Serializable]
    public class CompareTypeWrapper
    {
        public string Type { get; set; }

        public string ODataFormatter { get; set; }

        public string Name { get; set; }

        public CompareTypeWrapper()
        {
        }
    }

    [Serializable]
    public class Operand
    {
        public string Name { get; set; }

        public string StrVal { get; set; }

        public object Val { get; set; }

        public Boolean IsConstant { get; set; }

        public string Type { get; set; }

        public Operand()
        {
        }
    }

    /// <summary>
    /// Compares Operand1 with Operand2 using CompareType; each operand carries its value both as a
    /// string and as an object.
    /// </summary>
    [Serializable]
    public class Filter
    {
        public Operand Operand1 { get; set; }

        public Operand Operand2 { get; set; }

        public CompareType CompareType { get; set; }

        public Filter()
        {
        }
    }

    [Serializable]
    public class CasePropDefinition
    {
        /// <summary>
        /// Describes one case property by name, display name and data type name, all kept as plain
        /// strings.
        /// </summary>
        public CasePropDefinition(string name, string displayName, string dataType)
        {
            this.Name = name;
            this.DisplayName = displayName;
            this.DataType = dataType;
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string DataType { get; set; }
    }
}
