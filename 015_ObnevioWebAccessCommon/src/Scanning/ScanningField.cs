using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Data object for one template field as the scanning service sees it, built from a repository
    /// template field by CreateField or CreateTemplateFields.
    /// </summary>
    public class ScanningField : IEquatable<ScanningField>, IComparable<ScanningField>, ICloneable, ScanningDebug.IDebugOutput
    {
        #region Create Methods

        /// <summary>
        /// Copies one repository template field into a ScanningField. Values stays null when the
        /// field has no listed values.
        /// </summary>
        public static ScanningField CreateField( LFSO91Lib.LFTemplateField field )
        {
            ScanningField templateField = new ScanningField(
                field.ID,
                field.Name,
                field.Default,
                ScanningConverter.Convert(field.Type),
                field.Regex,
                field.RegexError,
                field.Size,
                field.MultiValued,
                field.Required,
                ScanningConverter.Convert( field, field.EffectiveRights ) );
            // The COM collection is 1-based, so the loop runs from 1 to Count inclusive. A field
            // with 3 listed values reads field[1], field[2] and field[3].
            if (field.Count > 0)
            {
                List<string> tempStringArr = new List<string>(field.Count);
                for (int i = 1; i <= field.Count; i++)
                {
                    tempStringArr.Add(field[i]);
                }
                templateField.Values = tempStringArr.ToArray();
            }

            return templateField;
        }

        /// <summary>
        /// Looks up the template by name, builds its fields, then releases the COM template. The
        /// release comes after CreateTemplateFields because the fields are read through that
        /// object.
        /// </summary>
        public static List<ScanningField> CreateTemplateFields( LFSO91Lib.LFDatabase db, string templateName )
        {
            LFSO91Lib.LFTemplate template = null;
            using (ScanningDebug.StartStopWatchContext("lfso_GetTemplateByName"))
            {
                template = db.GetTemplateByName(templateName);
            }

            // The release below only runs if this call returns normally, so an exception here
            // leaves the template unreleased.
            List<ScanningField> templateFields = CreateTemplateFields(template);
            Marshal.ReleaseComObject( template );
            return templateFields;
        }

        /// <summary>
        /// Builds every field of a template and marks the ones that take part in form logic. Rules
        /// are gathered first so each field can be checked while it is built.
        /// </summary>
        public static List<ScanningField> CreateTemplateFields( LFSO91Lib.LFTemplate template )
        {
            using (ScanningDebug.StartStopWatchContext("lfso_CreateTemplateFields"))
            {

                // Maps a field id to the rule's ValueRequired flag. Add throws if two rules name
                // the same template field.
                Dictionary<int, bool> restrictedFields = new Dictionary<int, bool>();
                // Lists each parent field id once. The Contains check below drops duplicates
                // shared by several rules.
                List<int> parentFormLogicFieldIds = new List<int>();
                LFSO91Lib.ILFFormLogicRuleCollection frules = template.GetAllFieldFormLogicRules();
                for (int j = 1; j <= frules.Count; j++)
                {
                    LFSO91Lib.ILFFormLogicRule ruleOrRestriction = frules.GetRule(j);
                    restrictedFields.Add(ruleOrRestriction.TemplateFieldID, ruleOrRestriction.ValueRequired);
                    foreach (int parentFieldId in ruleOrRestriction.ParentFieldIDs)
                    {
                        if (!parentFormLogicFieldIds.Contains(parentFieldId))
                        {
                            parentFormLogicFieldIds.Add(parentFieldId);
                        }
                    }
                }

                List<ScanningField> templateFields = new List<ScanningField>();
                // Template items are 1-based like the other COM collections here.
                for (int i = 1; i <= template.Count; i++)
                {
                    LFSO91Lib.LFTemplateField field = (LFSO91Lib.LFTemplateField)template.get_Item(i);
                    ScanningField tempField = CreateField(field);

                    // A field governed by a rule is shown as a list, whatever type the converter
                    // gave it, and IsRestricted takes the rule's ValueRequired flag.
                    if (restrictedFields.ContainsKey(tempField.Id))
                    {
                        tempField.IsRestricted = restrictedFields[tempField.Id];
                        tempField.IsFormField = true;
                        tempField.FieldType = ScanningFieldType.List;
                    }
                    if (parentFormLogicFieldIds.Contains(tempField.Id))
                    {
                        tempField.isParentFormField = true;
                    }
                    templateFields.Add(tempField);
                    // The wrapper holds copies of the values it needs, so the COM field can be
                    // released straight away.
                    Marshal.ReleaseComObject(field);
                }

                return templateFields;
            }
        }
        #endregion Create Methods

        #region Instance Members

        #region Private Members

        private int id = -1;
        private string name = string.Empty;
        private object defaultValue;
        private ScanningFieldType type;
        private string regex;
        private string regexError;
        private int size;
        private bool isMultiValued;
        private bool isRequired;
        private string[] values;
        private bool isFormField;
        private bool isParentFormField;
        private bool isRestricted;
        /// <summary>
        /// Fields made with the parameterless constructor start with read, create and edit rights.
        /// The full constructor replaces this with the given security.
        /// </summary>
        private ScanningFieldSecurity security = ScanningFieldSecurity.Read | ScanningFieldSecurity.Create | ScanningFieldSecurity.Edit;
        #endregion Private Members

        #region Constructor(s)

        public ScanningField()
        {
        }

        public ScanningField(int fieldId, string fieldName, object fieldDefaultValue, ScanningFieldType fieldType,
                         string fieldRegex, string fieldRegexError, int fieldSize,
                         bool fieldIsMultiValued, bool fieldIsRequired, ScanningFieldSecurity security)
        {
            this.id = fieldId;
            this.name = fieldName;
            this.defaultValue = fieldDefaultValue;
            this.type = fieldType;
            this.regex = fieldRegex;
            this.regexError = fieldRegexError;
            this.size = fieldSize;
            this.isMultiValued = fieldIsMultiValued;
            this.isRequired = fieldIsRequired;
            this.security = security;
        }
        #endregion Constructor(s)

        #region  Properties

        public ScanningFieldSecurity Security
        {
            get { return this.security; }
            set { this.security = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public object DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        public ScanningFieldType FieldType
        {
            get { return type; }
            set { type = value; }
        }

        public string Regex
        {
            get { return regex; }
            set { regex = value; }
        }

        public string RegexError
        {
            get { return regexError; }
            set { regexError = value; }
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        public bool IsRequired
        {
            get { return isRequired; }
            set { isRequired = value; }
        }

        public bool IsMultivalued
        {
            get { return isMultiValued; }
            set { isMultiValued = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string[] Values
        {
            get { return values; }
            set { values = value; }
        }

        public bool IsFormField
        {
            get { return isFormField; }
            set { isFormField = value; }
        }

        public bool IsParentFormField
        {
            get { return isParentFormField; }
            set { isParentFormField = value; }
        }

        public bool IsRestricted
        {
            get { return isRestricted; }
            set { isRestricted = value; }
        }
        #endregion Properties

        #region IDebugOutput Members

        /// <summary>
        /// Field values go into the debug text only when scrubbing is off. Otherwise only the name
        /// is written.
        /// </summary>
        string ScanningDebug.IDebugOutput.ToString()
        {
            StringBuilder debugMessage = new StringBuilder();
            debugMessage.AppendLine(name);
            if ( ScanningDebug.ScrubOutput == ScanningDebug.DebugScrubLevel.Low)
            {
                debugMessage.Append("Value: ");
                ScanningDebug.FormatParameterValue(debugMessage, values);
                // Indents continuation lines of multi-line values so they stay under the field
                // name.
                debugMessage.Replace("\n", "\n\t");
            }
            return debugMessage.ToString();
        }

        #endregion IDebugOutput Members

        #region Overridden Methods
        public override string ToString()
        {
            return name;
        }
        #endregion Overridden Methods

        #region IEquatable<ScanningField> Members

        /// <summary>
        /// Equality depends only on the field id. Name and values are ignored.
        /// </summary>
        public bool Equals(ScanningField other)
        {
            return other.id.Equals(id);
        }

        #endregion IEquatable<ScanningField> Members

        #region ICloneable Members

        /// <summary>
        /// The values array is copied, so changing the clone's values does not touch the original.
        /// The form-field and restricted flags are not carried over.
        /// </summary>
        public virtual Object Clone()
        {
            ScanningField obj = new ScanningField(this.id, this.name, this.defaultValue, this.type,
                this.regex, this.regexError, this.size, this.isMultiValued, this.isRequired, this.security);
            if (values != null)
            {
                obj.values = (string[])values.Clone();
            }
            return obj;
        }

        #endregion

        #region IComparable<ScanningField> Members

        /// <summary>
        /// Sorts by name. A null name throws.
        /// </summary>
        public int CompareTo(ScanningField other)
        {
            return this.name.CompareTo(other.name);
        }

        #endregion IComparable<ScanningField> Members

        #endregion Instance Members
    }
}
