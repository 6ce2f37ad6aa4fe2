/*
 * Turns repository templates into plain id/name pairs, optionally with their fields, and resolves
 * them against an LFDatabase through the COM library. Lookups by id and by name check each other,
 * so a renamed template or a stale id still resolves. The list and full-template methods release
 * the COM templates they read once the data is copied. RetrieveFormFields binds caller field
 * values to a template and runs its form logic rules through GetFormFieldList to get the values
 * offered for dependent fields.
 */
using LFSO91Lib;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Equality uses only Id and ordering uses only Name, so Sort gives alphabetical order.
    /// </summary>
    public class ScanningTemplate : IEquatable<ScanningTemplate>, IComparable<ScanningTemplate>, ICloneable
    {
        /// <summary>
        /// Its Id, -1, decides whether CreateTemplateDef tries an id lookup. RetrieveFullTemplate
        /// returns this same object for an empty name, so changing its properties affects every
        /// caller.
        /// </summary>
        public static ScanningTemplate EmptyTemplate = new ScanningTemplate(-1, string.Empty);
        /// <summary>
        /// A null template gives a fresh instance with id -1 and an empty name, not null.
        /// </summary>
        public static ScanningTemplate CreateTemplateDef(LFSO91Lib.LFTemplate template)
        {
            if (template == null)
                return new ScanningTemplate();
            else
                return new ScanningTemplate((template as ILFTemplate).ID, (template as ILFTemplate).Name);
        }
        /// <summary>
        /// The id is tried first and wins, taking the repository's current name; the name is tried
        /// next and takes the repository's current id. For example, id 12 with name "Invoice",
        /// where template 12 is now "Invoices", gives (12, "Invoices"). Null is returned only when
        /// the stored failure is a COMException with ErrorCode 9015; any other stored failure is
        /// rethrown.
        /// </summary>
        public static ScanningTemplate CreateTemplateDef(LFSO91Lib.LFDatabase repository, string templateName, int templateId)
        {
            Exception exception = null;

            // First try the id
            if (templateId != EmptyTemplate.Id)
            {
                // Any exception here is kept, including the one from reading Name on a null
                // template, and it takes priority over a later failure of the name lookup.
                try
                {
                    LFTemplate template = null;
                    using (ScanningDebug.StartStopWatchContext("lfso_GetTemplateByID"))
                    {
                        template = repository.GetTemplateByID(templateId);
                    }
                    if (template.Name == templateName)
                        return new ScanningTemplate(templateId, templateName);
                    else
                        return new ScanningTemplate(templateId, template.Name);
                }
                catch (Exception err)
                {
                    exception = err;
                }
            }

            // Next try the name
            try
            {
                // Only COMException is caught here; other exceptions from the name lookup reach
                // the caller directly.
                LFTemplate template = null;
                using (ScanningDebug.StartStopWatchContext("lfso_GetTemplateByName"))
                {
                    template = repository.GetTemplateByName(templateName);
                }

                if (template.ID == templateId)
                    return new ScanningTemplate(templateId, templateName);
                else
                    return new ScanningTemplate(template.ID, templateName);
            }
            catch (COMException exc)
            {
                if (exception == null) exception = exc;
            }

            COMException comException = exception as COMException;
            if (comException != null && comException.ErrorCode == 9015)
            {
                return null;
            }

            throw exception;
        }

        /// <summary>
        /// Fields of the copies stay null.
        /// </summary>
        public static List<ScanningTemplate> CreateTemplateCollection(LFDatabase db)
        {
            ILFCollection templates = null;
            using (ScanningDebug.StartStopWatchContext("lfso_GetAllTemplates")) {
                templates = db.GetAllTemplates();
            }
            List<ScanningTemplate> templateDefCollection = new List<ScanningTemplate>(templates.Count);
            foreach (LFTemplate template in templates)
            {
                templateDefCollection.Add(CreateTemplateDef(template));
                Marshal.ReleaseComObject(template);
            }

            templates.Dispose();
            Marshal.ReleaseComObject(templates);

            templateDefCollection.Sort();
            return templateDefCollection;
        }

        /// <summary>
        /// Lookup failures are not caught here. Fields are read before the COM template is
        /// released, so that order must stay.
        /// </summary>
        public static ScanningTemplate RetrieveFullTemplate(LFDatabase db, string templateName)
        {
            if (string.IsNullOrEmpty(templateName))
            {
                return EmptyTemplate;
            }

            LFTemplate template = null;
            using (ScanningDebug.StartStopWatchContext("lfso_GetTemplateByName"))
            {
                template = db.GetTemplateByName(templateName);
            }
            ScanningTemplate def = CreateTemplateDef(template);
            def.Fields = ScanningField.CreateTemplateFields(template);

            Marshal.ReleaseComObject(template);
            return def;
        }

        /// <summary>
        /// With isParentFieldId, every rule listing fieldId among its parents contributes: rules A
        /// with parents {5, 7} and B with parents {5} give two entries for fieldId 5. Without it,
        /// only the first rule whose own field is fieldId contributes. Each entry holds the rule's
        /// field name and its query values. A template without rules gives an empty list.
        /// </summary>
        public static List<ScanningFieldValue> RetrieveFormFields(LFDatabase db, int templateId, int fieldId, bool isParentFieldId, ScanningFieldValue[] fieldValues)
        {
            List<ScanningFieldValue> formFields = new List<ScanningFieldValue>();
            LFTemplate template = db.GetTemplateByID(templateId);
            if (template != null)
            {
                ILFFormLogicRuleCollection formLogicRuleCollection = template.GetAllFieldFormLogicRules();
                if (formLogicRuleCollection.Count > 0)
                {
                    LFFieldData fieldData = new LFFieldData();
                    fieldData.Template = template;
                    // Names that are not fields of the template are skipped, so they never reach
                    // the rule queries.
                    foreach (ScanningFieldValue fieldValue in fieldValues)
                    {
                        LFTemplateField tf = fieldData.get_FieldObject(fieldValue.FieldName);
                        if (tf != null)
                        {
                            fieldData.set_Field(fieldValue.FieldName, fieldValue.FieldValue);
                        }
                    }
                    // Rule indexes are 1-based, so the loop runs to Count inclusive.
                    for (int i = 1; i <= formLogicRuleCollection.Count; i++)
                    {
                        ILFFormLogicRule rule = formLogicRuleCollection.GetRule(i);
                        if (isParentFieldId)
                        {
                            foreach (int parentFieldID in rule.ParentFieldIDs)
                            {
                                if (parentFieldID == fieldId)
                                {
                                    string formFieldName = db.GetTemplateFieldByID(rule.TemplateFieldID).Name;
                                    List<String> formFieldList = GetFormFieldList(rule, fieldData);
                                    formFields.Add(new ScanningFieldValue(formFieldName, formFieldList.ToArray()));
                                    // Leaves only the parent-id loop, so later rules are still
                                    // checked.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (rule.TemplateFieldID == fieldId)
                            {
                                string formFieldName = db.GetTemplateFieldByID(rule.TemplateFieldID).Name;
                                List<String> formFieldList = GetFormFieldList(rule, fieldData);
                                formFields.Add(new ScanningFieldValue(formFieldName, formFieldList.ToArray()));
                                break;
                            }
                        }
                    }
                }
                if (template != null)
                    Marshal.ReleaseComObject(template);
            }
            return formFields;
        }

        /// <summary>
        /// Defaults match EmptyTemplate's id and name; fields stays null unless it is set.
        /// </summary>
        private int id = -1;
        private string name = string.Empty;
        private List<ScanningField> fields;

        public ScanningTemplate()
        {}

        public ScanningTemplate(int templateId, string templateName)
        {
            id = templateId;
            name = templateName;
        }

        /// <summary>
        /// Fields is set to the given list.
        /// </summary>
        public ScanningTemplate(int templateId, string templateName, List<ScanningField> fields)
        {
            id = templateId;
            name = templateName;
            this.fields = fields;
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<ScanningField> Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", name, id);
        }

        public bool Equals(ScanningTemplate other)
        {
            return other.id.Equals(id);
        }

        /// <summary>
        /// Copies id and name only; the clone's Fields is null.
        /// </summary>
        public object Clone()
        {
            return new ScanningTemplate(id, name);
        }

        /// <summary>
        /// string.CompareTo is culture-sensitive, so sorting follows the current culture's order of
        /// names.
        /// </summary>
        public int CompareTo(ScanningTemplate other)
        {
            return name.CompareTo(other.name);
        }

        /// <summary>
        /// Collects the string in column 1 of each result row, skipping null cells. The query is
        /// disposed even when reading throws, and the exception still reaches the caller.
        /// </summary>
        private static List<string> GetFormFieldList(ILFFormLogicRule rule, LFFieldData fieldData)
        {
            List<string> formFieldList = new List<string>();
            ILFQuery query = null;
            try
            {
                query = rule.GetQuery(fieldData);
                LFQueryResult result = query.GetResult();
                long columnCount = result.ColumnCount;
                if (columnCount >= 1)
                {
                    while (result.Next())
                    {
                        LFQueryColumn col = result.GetColumnByIndex(1) as LFQueryColumn;
                        if (col != null && !col.IsNull)
                        {
                            formFieldList.Add(col.String);
                        }
                    }
                }
            }
            finally
            {
                if (query != null)
                    query.Dispose();
            }
            return formFieldList;
        }

        /// <summary>
        /// Looks the template up by id when Id is positive and by name when Id is 0. When Id is
        /// negative it does no lookup and returns false. The field data changes only when it has no
        /// template or has one with a different name, and true reports that change.
        /// </summary>
        public static bool AssignTemplate(LFDatabase repository, ILFFieldData fieldData, ScanningTemplate scanningTemplate)
        {
            LFTemplate template = null;

            bool retVal = false;


            if (scanningTemplate.Id > 0)
            {
                template = repository.GetTemplateByID(scanningTemplate.Id);

            }
            else if (scanningTemplate.Id == 0) {
                template = repository.GetTemplateByName(scanningTemplate.Name);
            }

            if (template != null)
            {
                if (fieldData.Template != null && fieldData.Template.Name != template.Name)
                {
                    retVal = true;
                    fieldData.Template = template;
                }
                else if (fieldData.Template == null)
                {
                    retVal = true;
                    fieldData.Template = template;
                }
            }


            if (template != null)
                Marshal.ReleaseComObject(template);

            return retVal;
        }
    }
}
