using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using Obnevio.RepositoryAccess.Common;
using System.Web.Services.Protocols;
using System.Globalization;
using System.ComponentModel;

using Obnevio.RepositoryAccess;
using TemplateInfo = Obnevio.RepositoryAccess.TemplateInfo;
using Obnevio.RepositoryAccess.Data;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.App_Services
{
    public partial class OfficeIntegrationService : System.Web.Services.WebService
    {
        #region Structures

        /// <summary>
        /// Represents a metadata field.
        /// </summary>
        public partial class OPField
        {
            // create helpers

            /// <summary>
            /// Create the metadata field.
            /// </summary>
            /// <param name="templateField">The template field.</param>
            /// <param name="onlyDefinition">if set to <c>true</c> [only definition].</param>
            /// <returns>The metadata field.</returns>
            public static OPField Create(FieldInfo templateField, bool onlyDefinition)
            {
                OPField field = new OPField();
                field.Id = templateField.Id;
                field.Name = templateField.Name;

                // Type is computed from the repository field type, and OriginalType captures it
                // before GetFullTemplate can force Type to List for form-logic fields; list values
                // are looked up by OriginalType, so form fields of other types never get a static
                // item list.
                FieldType ft = templateField.FieldType;
                field.Type = OfficeIntegrationService.From(ft);
                field.OriginalType = field.Type; // keep this, we may override field.Type later

                // With onlyDefinition true only Id, Name, Type and OriginalType are set; format,
                // rights, size, constraint, default value and list values keep their defaults.
                // RetrieveAllFields uses this cheaper path.
                if (!onlyDefinition)
                {
                    field.format = OfficeIntegrationService.From(templateField.Format);

                    // A format pattern is sent only for Custom (the pattern itself) and Currency
                    // (the currency setting); every other format leaves formatPattern unset.
                    if (field.format == OPFieldFormat.Custom)
                    {
                        field.formatPattern = templateField.FormatPattern;
                    }
                    else if (field.format == OPFieldFormat.Currency)
                    {
                        field.formatPattern = templateField.Currency;
                    }

                    // Security
                    FieldRights rights = templateField.GetEffectiveRights();
                    OPFieldSecurities security = OPFieldSecurities.None;

                    if ((rights & FieldRights.Read) == FieldRights.Read)
                        security |= OPFieldSecurities.Read;

                    if ((rights & FieldRights.Add) == FieldRights.Add)
                        security |= OPFieldSecurities.Create;

                    if ((rights & FieldRights.Modify) == FieldRights.Modify)
                        security |= OPFieldSecurities.Edit;

                    field.Securities = security;

                    field.Size = templateField.Length;
                    field.RegexError = templateField.ConstraintError;
                    field.Regex = templateField.Constraint;
                    field.IsRequired = templateField.IsRequired;

                    field.IsMultiValued = templateField.IsMultiValue;

                    // Nothing is set when the default value is null, so TypedDefaultValue and
                    // DefaultValue both stay at their initial values.
                    object defaultValue = templateField.DefaultValue;

                    if (defaultValue != null)
                    {
                        // A TimeOfDay default is sent as its string form, while other defaults
                        // keep their own type in TypedDefaultValue. DefaultValue is always the
                        // ToString text.
                        if (defaultValue is TimeOfDay)
                        {
                            field.TypedDefaultValue = ((TimeOfDay)defaultValue).ToString();
                        }
                        else
                        {
                            field.TypedDefaultValue = defaultValue;
                        }

                        field.DefaultValue = defaultValue.ToString();
                    }

                    // Check if list 
                    if (field.OriginalType == OPFieldType.List)
                    {
                        FieldItemList list = templateField.GetItemList();

                        // Has list values?
                        if (list.Count > 0)
                        {
                            field.ListValues = NormalizeFieldListValue(from s in list select s.Trim());
                        }
                    }
                }
                return field;
            }

            /// <summary>
            /// Retrieve all fields.
            /// </summary>
            /// <param name="repo">The repo.</param>
            /// <returns>The metadata fields.</returns>
            public static OPField[] RetrieveAllFields(WARepository repo)
            {
                // Every repository field is converted with onlyDefinition set, so this list
                // carries no rights, defaults or list values.
                return (from field in Field.EnumAll(repo.Session)
                        select Create((FieldInfo)field, true)).ToArray();
            }

            /// <summary>
            /// Retrieve fields by names.
            /// </summary>
            /// <param name="repo">The repo.</param>
            /// <param name="fieldsName">Name of the fields.</param>
            /// <param name="maxListCount">The maximum amount of list values.</param>
            /// <returns>The metadata fields.</returns>
            public static OPField[] RetrieveFieldsByName(WARepository repo, string[] fieldsName, int maxListCount)
            {
                // The output has one entry per requested name, in the same order. Duplicate names
                // produce duplicate entries.
                return fieldsName.Select(fieldName =>
                {
                    // retreive the field
                    OPField field = Create(repo.FieldCache.RetrieveTemplateField(repo, fieldName), false);

                    // MaxListCount is set only for list fields and only when the limit is
                    // positive, so zero or a negative value leaves the field's own default in
                    // place.
                    if (field.Type == OPFieldType.List && maxListCount > 0)
                    {
                        field.MaxListCount = maxListCount;
                    }

                    return field;
                }).ToArray();
            }
        }

        /// <summary>
        /// Represents the value of a field.
        /// </summary>
        public class OPFieldValue
        {
            /// <summary>
            /// Gets or sets the field id.
            /// </summary>
            /// <value>The field id.</value>
            public int FieldId { get { return id; } set { id = value; } }

            /// <summary>
            /// Gets or sets the name of the field.
            /// </summary>
            /// <value>The name of the field.</value>
            public string FieldName { get { return name; } set { name = value; } }

            /// <summary>
            /// Gets or sets the type of the field.
            /// </summary>
            /// <value>The type of the field.</value>
            public OPFieldType FieldType { get { return fieldType; } set { fieldType = value; } }

            /// <summary>
            /// Gets or sets the field value.
            /// </summary>
            /// <value>The field value.</value>
            public object[] FieldValue { get { return value; } set { this.value = value; } }

            /// <summary>
            /// Gets or sets the field can be assigned value.
            /// </summary>
            /// <value>The field can be assigned value/</value>
            public bool? FieldCanBeAssigned{ get { return canBeAssigned; } set { canBeAssigned = value; } }


            /// <summary>
            /// -1 marks a value not yet tied to a field. FieldValue starts as an empty array rather
            /// than null, and FieldCanBeAssigned stays null until it is set.
            /// </summary>
            private int id = -1;
            private string name = string.Empty;
            private OPFieldType fieldType;
            private object[] value = new object[0];
            private bool? canBeAssigned;

            public OPFieldValue()
            {

            }
        }
        /// <summary>
        /// Represents an outlook email field mapped to a field id.
        /// </summary>
        public class OPOutlookFieldMap
        {
            /// <summary>
            /// Gets or sets the mapped id for this field, -1 for not mapped field.
            /// </summary>
            /// <value>The field id.</value>
            public int MappedId { get { return mappedId; } set { mappedId = value; } }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>The name.</value>
            public string FieldName { get { return name; } set { name = value; } }

            private string name = string.Empty;
            /// <summary>
            /// GetEmailFieldMap adds only fields whose setting parses as an integer, so in its
            /// output MappedId is never left at this default.
            /// </summary>
            private int mappedId = -1; // -1 - not mapped

            public OPOutlookFieldMap() { }

            public OPOutlookFieldMap(string name, int mappedId)
            {
                this.name = name;
                this.mappedId = mappedId;
            }

            /// <summary>
            /// Gets the email field mapping as an array.
            /// </summary>
            /// <param name="settings">The user settings.</param>
            /// <param name="fieldsNames">The names of the email fields.</param>
            /// <returns>
            /// The mapping represented as an array.
            /// </returns>
            public static OPOutlookFieldMap[] GetEmailFieldMap(WAUserSettings settings, string[] fieldsNames)
            {
                List<OPOutlookFieldMap> fieldMapping = new List<OPOutlookFieldMap>();

                // Email fields with no stored mapping, or with a setting that is not an integer,
                // are skipped instead of returned with -1, so the result can be shorter than
                // fieldsNames.
                foreach (string fieldName in fieldsNames)
                {
                    int fieldId;
                    string fid = settings.GetMessageImportField(fieldName);

                    if (int.TryParse(fid, out fieldId))
                    {
                        fieldMapping.Add(new OPOutlookFieldMap(fieldName, fieldId));
                    }
                }

                return fieldMapping.ToArray();
            }
        }

        /// <summary>
        /// Represents a Table Field.
        /// </summary>
        public class OPTableField
        {
            private string name;
            private int groupId;

            /// <summary>
            /// Gets or sets the group id.
            /// </summary>
            /// <value>The group id.</value>
            public int GroupId { get { return groupId; } set { groupId = value; } }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>The name.</value>
            public string Name { get { return name; } set { name = value; } }
        }

        /// <summary>
        /// Represents a list of fields of the same type.
        /// </summary>
        public class OPTemplate
        {
            /// <summary>
            /// Gets or sets the id.
            /// </summary>
            /// <value>The id.</value>
            public int Id { get { return id; } set { id = value; } }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>The name.</value>
            public string Name { get { return name; } set { name = value; } }

            /// <summary>
            /// Gets or sets the fields.
            /// </summary>
            /// <value>The form fields.</value>
            public OPField[] Fields { get { return fields; } set { fields = value; } }

            /// <summary>
            /// Gets or sets the table field groups.
            /// </summary>
            /// <value>The table fields.</value>
            public OPTableField[] Groups { get { return tableFields; } set { tableFields = value; } }


            /// <summary>
            /// Gets or sets the required fields.
            /// </summary>
            /// <value>The required fields of a template.</value>
            public string[] RequiredFields { get { return requiredFields; } set { requiredFields = value; } }


            /// <summary>
            /// A default OPTemplate, with id -1 and empty arrays, is what GetFullTemplate returns
            /// for an unknown template id.
            /// </summary>
            private int id = -1;
            private string name = string.Empty; 
            private OPField[] fields = new OPField[0];
            private OPTableField[] tableFields = new OPTableField[0];
            private string[] requiredFields = new string[0];

            public OPTemplate() { }

            public OPTemplate(int id, string name)
            {
                this.id = id;
                this.name = name;
            }

            // helpers

            private static List<string> GetFormFieldList(FormLogicRuleInfo rule, FieldValueCollection fieldData)
            {
                List<string> ret = new List<string>();
                // The reader is disposed even when reading throws. Only the first column is read,
                // and a reader with no columns gives an empty list.
                using (LfDataReader reader = rule.GetDataReader(fieldData))
                {
                    if (reader.FieldCount >= 1)
                    {
                        while (reader.Read())
                        {
                            // Convert to a string bacause the RowFilter.EqualTo doesn't support int parameter. 
                            string val = Convert.ToString(reader[0]);
                            // Convert.ToString returns an empty string for DBNull, so a database
                            // null is added as an empty string instead of being skipped.
                            if(val != null)
                            {
                                ret.Add(val);
                            }
                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// Retrieves all templates.
            /// </summary>
            /// <param name="repo">The repo.</param>
            /// <returns>The metadata templates.</returns>
            public static OPTemplate[] RetrieveAllTemplates(WARepository repo)
            {
                // Template.EnumAll is called with false. Only id and name are filled, so Fields,
                // Groups and RequiredFields stay empty arrays.
                return Template.EnumAll(false, repo.Session).Select(lfTemplate => new OPTemplate(lfTemplate.Id, lfTemplate.Name)).ToArray();
            }

            /// <summary>
            /// Gets the template with all fields.
            /// </summary>
            /// <param name="repo">The repo.</param>
            /// <param name="templateId">The template id.</param>
            /// <param name="maxListCount">The maximum amount of list values.</param>
            /// <returns>The metadata templates with the fields.</returns>
            public static OPTemplate GetFullTemplate(WARepository repo, int templateId, int maxListCount)
            {
                TemplateInfo repoTemplate = repo.FieldCache.RetrieveTemplate(repo, templateId);

                // A template id that does not resolve returns an empty OPTemplate with id -1
                // instead of throwing, so callers check Id.
                if (repoTemplate == null)
                {
                    return new OPTemplate();
                }

                OPTemplate template = new OPTemplate(repoTemplate.Id, repoTemplate.Name);

                // parse the form logic rules to check if fields are form logic list
                Dictionary<int, FormLogicRuleInfo> formFields = new Dictionary<int, FormLogicRuleInfo>(); // fieldId, FormLogicRuleInfo
                List<int> parentFormFields = new List<int>();

                if (repoTemplate.HasFormLogicRules())
                {
                    foreach (FormLogicRuleInfo formLogicRule in repoTemplate.GetFormLogicRules().Select(r => (FormLogicRuleInfo)r).ToArray())
                    {
                        // Dictionary.Add throws if two rules share a FieldId, so this relies on
                        // each field having at most one form-logic rule.
                        formFields.Add(formLogicRule.FieldId, formLogicRule);

                        // Maybe the calling program( Excel Add-in.. etc.) needs to know which fields are parent fields, because
                        // when setting up a new form logic list, the parent fields needs to have value before child fields
                        // to make the change event raised.
                        foreach (int parentField in formLogicRule.ParentFields)
                        {
                            // Parent ids are de-duplicated, since several rules can share a
                            // parent.
                            if (!parentFormFields.Contains(parentField))
                            {
                                parentFormFields.Add(parentField);
                            }
                        }
                    }
                }

                // convert fields
                List<OPField> fields = new List<OPField>(repoTemplate.FieldCount);
                List<string> requiredFields = new List<string>();

                foreach (FieldInfo repoField in repoTemplate.Fields)
                {
                    OPField field = OPField.Create(repoField, false);

                    // Fields whose repository type is List always get maxListCount here, even when
                    // it is zero or negative. Root form fields below only take it when it is
                    // positive.
                    if (repoField.FieldType == FieldType.List)
                        field.MaxListCount = maxListCount;

                    // overwrite fields that are form fields
                    if (formFields.ContainsKey(field.Id))
                    {
                        // A form-logic field is reported as List whatever its repository type, and
                        // IsRestricted comes from the rule's IsValueRequired flag. Its
                        // OriginalType keeps the real type.
                        field.IsRestricted = formFields[field.Id].IsValueRequired;
                        field.IsFormField = true;
                        field.Type = OPFieldType.List;
                    }

                    if (parentFormFields.Contains(field.Id))
                    {
                        field.IsParentFormField = true;
                    }

                    fields.Add(field);

                    if (repoTemplate.IsFieldRequiredForTemplate(repoField.Name))
                    {
                        requiredFields.Add(repoField.Name);
                    }
                }

                // Gets All Groups
                List<OPTableField> tableFields = new List<OPTableField>();
                // A second pass over the fields; only fields with a group id above zero are listed
                // as table-field group members.
                foreach (FieldInfo repoField in repoTemplate.Fields)
                {
                    int tableFieldId = repoTemplate.GetFieldGroupId(repoField.Name);

                    if (tableFieldId > 0)
                    {
                        OPTableField tableField = new OPTableField();
                        tableField.GroupId = tableFieldId;
                        tableField.Name = repoField.Name;

                        tableFields.Add(tableField);
                    }
                }

                // update the list values and default value.
                if (formFields.Count > 0)
                {
                    // get all default values.
                    FieldValueCollection fieldValues = new FieldValueCollection();
                    foreach (OPField field in fields)
                    {
                        // The indexer overwrites, so a duplicate field name keeps the last
                        // default. A null default is stored as null.
                        fieldValues[field.Name] = field.TypedDefaultValue;
                    }

                    foreach (OPField field in fields)
                    {
                        if(field.IsFormField) // to get list values, the field should have form logic rules.
                        {
                            // Need CREATE or EDIT permission to see all of the list's values
                            if (field.HasRight(OPFieldSecurities.Create) || field.HasRight(OPFieldSecurities.Edit))
                            {
                                FormLogicRuleInfo rule = formFields[field.Id];
                                
                                // Only root rules (those with no parents) are evaluated now. Child
                                // lists need the parent values and are filled later through
                                // GetFormFieldsNeedUpdate.
                                if(rule.ParentFields.Length == 0) // Root fields
                                {
                                    field.ListValues = NormalizeFieldListValue(GetFormFieldList(rule, fieldValues));
                                    
                                    if(maxListCount > 0)
                                    {
                                        field.MaxListCount = maxListCount;
                                    }
                                }
                            }
                        }
                    }
                }

                // The arrays are set only at the end, so a failure earlier in the method never
                // returns a partly filled template.
                template.Fields = fields.ToArray();
                template.Groups = tableFields.ToArray();
                template.RequiredFields = requiredFields.ToArray();

                return template;
            }

            /// <summary>
            /// Gets the template by name.
            /// </summary>
            /// <param name="repo">The repo.</param>
            /// <param name="templateName">Name of the template.</param>
            /// <returns>The metadata template by template name.</returns>
            public static OPTemplate GetTemplateByName(WARepository repo, string templateName)
            {
                // Like GetFullTemplate, an unknown name returns an empty OPTemplate with id -1.
                TemplateInfo repoTemplate = repo.FieldCache.RetrieveTemplate(repo, templateName);

                if (repoTemplate == null)
                {
                    return new OPTemplate();
                }

                return new OPTemplate(repoTemplate.Id, repoTemplate.Name);
            }

            // the convert logic is the same as in EntryFieldUpdater, 
            // it's parse the string to the corresponding types.
            // we need to do the same thing, because we directly pass the string instead of a
            // FieldPair to the FormLogicRuleInfo.
            private static object ConvertValueToType(object value, FieldType type, ISessionLocale locale)
            {
                // A null value stays null for every field type.
                if (value == null)
                    return null;

                switch (type)
                {
                    case FieldType.List:
                    case FieldType.String:
                        if (!(value is string))
                        {
                            return value.ToString();
                        }
                        return (string)value;
                    case FieldType.ShortInteger:
                    case FieldType.LongInteger:
                    case FieldType.Number:
                        // Only non-empty strings that are not tokens are parsed with the session
                        // locale. Values that are already typed, empty strings and tokens pass
                        // through unchanged for the rule engine to handle.
                        if (!(value is string) || string.IsNullOrEmpty((string)value)
                            || EntryFieldUpdater.IsToken((string)value))
                        {
                            return value;
                        }
                        return locale.Parse((string)value, LocaleFormat.Number);
                    case FieldType.Date:
                        if (!(value is string) || string.IsNullOrEmpty((string)value)
                            || EntryFieldUpdater.IsToken((string)value))
                        {
                            return value;
                        }
                        return locale.Parse((string)value, LocaleFormat.ShortDate);

                    case FieldType.Time:
                        if (!(value is string) || string.IsNullOrEmpty((string)value)
                            || EntryFieldUpdater.IsToken((string)value))
                        {
                            return value;
                        }
                        return locale.Parse((string)value, LocaleFormat.ShortTime);

                    case FieldType.DateTime:
                        if (!(value is string) || string.IsNullOrEmpty((string)value)
                            || EntryFieldUpdater.IsToken((string)value))
                        {
                            return value;
                        }
                        return locale.Parse((string)value, LocaleFormat.ShortDateTime);

                    default:
                        return value;
                }
            }

            private static object[] ConvertValuesToType(object[] values, FieldType type, ISessionLocale locale)
            {
                // A null array stays null rather than becoming empty, so the field is still
                // present in fieldData with a null value.
                if (values == null)
                {
                    return null;
                }

                return (from val in values select ConvertValueToType(val, type, locale)).ToArray();
            }

            /// <summary>
            /// Gets the form fields need update.
            /// </summary>
            /// <param name="repo">The repo.</param>
            /// <param name="templateId">The template id.</param>
            /// <param name="updatedFieldId">The updated field id.</param>
            /// <param name="firstLoadOrTemplateChange">if set to <c>true</c> [first load or template change].</param>
            /// <param name="fieldValues">The field values.</param>
            /// <param name="fieldValue">The field value.</param>
            /// <returns>The form fields need update.</returns>
            public static OPFieldValue[] GetFormFieldsNeedUpdate(WARepository repo, int templateId, int updatedFieldId,
                bool firstLoadOrTemplateChange, Dictionary<string, object[]> fieldValues, object[] fieldValue)
            {
                TemplateInfo template = repo.FieldCache.RetrieveTemplate(repo, templateId);
                FieldInfo changedField = repo.FieldCache.RetrieveTemplateField(repo, updatedFieldId);

                // An unknown template or field, or a template with no form-logic rules, gives an
                // empty array instead of an error.
                if (template != null && changedField != null && template.HasFormLogicRules())
                {
                    FormLogicRuleInfo[] rules = template.GetFormLogicRules().Select(r => (FormLogicRuleInfo)r).ToArray();

                    FieldValueCollection fieldData = new FieldValueCollection();

                    // Only fields in the template are copied over; names in fieldValues that the
                    // template does not have are ignored.
                    foreach (FieldInfo field in template.Fields)
                    {
                        string name = field.Name;

                        if (fieldValues.ContainsKey(name))
                            fieldData[name] = ConvertValuesToType(fieldValues[name], field.FieldType, repo.SessionAdapter.GetSessionLocale()); 
                    }

                    List<OPFieldValue> ret = new List<OPFieldValue>();

                    Dictionary<int, FormLogicRuleInfo> rulesMap = new Dictionary<int, FormLogicRuleInfo>();
                    foreach (FormLogicRuleInfo rule in rules)
                    {
                        rulesMap[rule.FieldId] = rule;
                    }

                    foreach (FormLogicRuleInfo rule in rules)
                    {
                        // A rule is re-evaluated only when the changed field is one of its
                        // required related fields.
                        int[] relatedFields = rule.GetRelatedFields(FormLogicRuleRelationship.Required);
                        if (relatedFields.Contains(updatedFieldId))
                        {
                            bool needUpdate = true;

                            // If another related field's rule also depends on the changed field,
                            // this rule is skipped, so only the nearest dependents come back. For
                            // example, with rules where B depends on A and C depends on A and B,
                            // changing A returns B but not C.
                            foreach (int relatedFieldId in relatedFields)
                            {
                                if (relatedFieldId != updatedFieldId && rulesMap.ContainsKey(relatedFieldId))
                                {
                                    int[] otherRelatedFields = rulesMap[relatedFieldId].GetRelatedFields(FormLogicRuleRelationship.Required);

                                    if (otherRelatedFields != null && otherRelatedFields.Contains(updatedFieldId))
                                        needUpdate = false;
                                }
                            }

                            if (needUpdate)
                            {
                                string[] values = NormalizeFieldListValue(GetFormFieldList(rule, fieldData));
                                // FieldName and FieldType are left at their defaults; the client
                                // matches the results by FieldId.
                                ret.Add(new OPFieldValue { FieldId = rule.FieldId, FieldValue = values.ToArray() });
                            }
                        }
                    }
                    return ret.ToArray();
                }
                return new OPFieldValue[0];
            }
        }

        /// <summary>
        /// Holds row numbers per field; OPMetadataValue only uses it when saving.
        /// </summary>
        public class OPFieldRowNumber
        {
            private string fieldName;
            private int[] rows;

            /// <summary>
            /// Gets or sets the name of the field.
            /// </summary>
            /// <value>The name of the field.</value>
            public string FieldName { get { return fieldName; } set { fieldName = value; } }

            /// <summary>
            /// Gets or sets the lines.
            /// </summary>
            /// <value>The lines.</value>
            public int[] Rows { get { return rows; } set { rows = value; } }
        }

        /// <summary>
        /// Represents the metadata values of an entry.
        /// </summary>
        public partial class OPMetadataValue
        {
            private bool emptyTemplate;
            private bool fromExistEntry;
            private OPMetadataOptions options;

            /// <summary>
            /// Gets or sets a value indicating whether the template is empty.
            /// </summary>
            /// <value><c>true</c> if [empty template]; otherwise, <c>false</c>.</value>
            public bool EmptyTemplate { get { return emptyTemplate; } set { emptyTemplate = value; } }

            /// <summary>
            /// Gets or sets the name of the template.
            /// </summary>
            /// <value>The name of the template.</value>
            public string TemplateName { get { return templateName; } set { templateName = value; } }

            /// <summary>
            /// Gets or sets the template id.
            /// </summary>
            /// <value>The template id.</value>
            public int TemplateId { get { return templateId; } set { templateId = value; } }

            /// <summary>
            /// Gets or sets a value indicating whether the metadata was created from an existing entry.
            /// </summary>
            /// <value><c>true</c> if [from exist entry]; otherwise, <c>false</c>.</value>
            public bool FromExistEntry { get { return fromExistEntry; } set { fromExistEntry = value; } }

            /// <summary>
            /// Gets or sets the field values.
            /// </summary>
            /// <value>The field values.</value>
            public OPFieldValue[] FieldValues { get { return fieldValues; } set { fieldValues = value; } }

            /// <summary>
            /// Gets or sets the row numbers.
            /// </summary>
            /// <value>The row numbers.</value>
            /// <remarks>
            /// This member is only used when saving the metadata.
            /// </remarks>
            public OPFieldRowNumber[] RowNumbers { get { return rowNumbers; } set { rowNumbers = value; } }

            /// <summary>
            /// Gets or sets the tags.<br />
            /// The UI may display tag management controls as long as one OPTagValue.Settings.AllowsAdd is true and one OPTagValue.Settings.AllowsRemove is true
            /// for a given OPMetadataValue.
            /// </summary>
            /// <value>The tags.</value>
            public OPTagValue[] TagValues { get { return tagValue; } set { tagValue = value; } }

            /// <summary>
            /// Gets or sets the options.
            /// </summary>
            /// <value>The options.</value>
            public OPMetadataOptions Options { get { return options; } set { options = value; } }

            // helpers

            private static Dictionary<string, FieldInfo> GetFields(TemplateInfo template)
            {
                // Only the field names are needed here; every value is null, and a duplicate field
                // name would make Add throw.
                var fields = new Dictionary<string, FieldInfo>();

                foreach (FieldInfo field in template.Fields)
                {
                    fields.Add(field.Name, null);
                }

                return fields;
            }

            private static string GetFieldValue(FieldType fieldType, object fieldValue)
            {
                if (fieldValue != null)
                {
                    switch (fieldType)
                    {
                        case FieldType.DateTime:
                        case FieldType.Date:
                            // DBNull and null both become an empty string, as do field types not
                            // listed here.
                            if (!Convert.IsDBNull(fieldValue))
                            {
                                if (fieldValue is DateTime)
                                {
                                    var d = (DateTime)fieldValue;
                                    // DateTime values are written in the invariant culture, so the
                                    // text does not depend on the server's culture.
                                    return d.ToString(CultureInfo.InvariantCulture);
                                }
                                return Convert.ToString(fieldValue);
                            }
                            break;

                        case FieldType.List:
                        case FieldType.String:
                            if (!Convert.IsDBNull(fieldValue))
                            {
                                return fieldValue.ToString();
                            }
                            break;

                        case FieldType.ShortInteger:
                        case FieldType.LongInteger:
                        case FieldType.Number:
                            if (!Convert.IsDBNull(fieldValue))
                            {
                                return Convert.ToString(fieldValue);
                            }
                            break;

                        case FieldType.Time:
                            if (!Convert.IsDBNull(fieldValue))
                            {
                                if (fieldValue is TimeOfDay)
                                    return ((TimeOfDay)fieldValue).ToString();

                                return Convert.ToString(fieldValue);
                            }
                            break;
                    }
                }

                return string.Empty;
            }
        }
        #endregion
    }
}
