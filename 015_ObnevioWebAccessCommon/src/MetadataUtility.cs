/*
 * Static helpers for entry metadata. They format numeric field values with a locale, find an
 * entry's template through a single-entry listing, check template rights, assign an import
 * template with defaults, compare field values and map one-letter type codes. The template lookups
 * share GetTemplateIDByEntryID, which returns -1 when an entry has no template; its callers turn
 * that into false or null. Template objects, and facts about templates, are fetched through the
 * session's WebAccessSession. Both import-template methods read the same setting and treat a fixed
 * marker text as a request for the parent folder's template.
 */
using System;
using LFSO91Lib;
using System.Web.SessionState;
using System.Net.Sockets;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public partial class MetadataUtility
    {
        /// <summary>
        /// Gets the formatted string values for a field property value set.
        /// </summary>
        /// <param name="field">Field</param>
        /// <param name="numbers">Field data values</param>
        /// <param name="locale">Localization options used for formatting the values</param>
        /// <returns>FormattedFieldPropertyValues</returns>
        public static String[] GetFormattedStringValues(LFSO91Lib.LFTemplateField field, object[] numbers, LFSO91Lib.LFLocale locale)
        {
            // Null input gives a null result, and a null element leaves its slot null.
            string[] values = null;
            if (numbers != null)
            {
                values = new String[numbers.Length];

                if (field.Format != LFSO91Lib.Field_Format.FORMAT_CUSTOM)
                {
                    Locale_Format locale_format;
                    // Exponent maps to scientific, percent to percent and currency to currency.
                    // Every other non-custom format, including non-numeric ones, maps to plain
                    // numbers.
                    if (field.Format == Field_Format.NUMERIC_FORMAT_EXPONENT) { locale_format = Locale_Format.FORMAT_SCIENTIFIC; }
                    else if (field.Format == Field_Format.NUMERIC_FORMAT_PERCENT) { locale_format = Locale_Format.FORMAT_PERCENT; }
                    else if (field.Format == Field_Format.NUMERIC_FORMAT_CURRENCY) { locale_format = Locale_Format.FORMAT_CURRENCY; }
                    else { locale_format = Locale_Format.FORMAT_NUMBERS; }

                    for (int i = 0; i < numbers.Length; i++)
                    {
                        if (numbers[i] != null)
                        {
                            values[i] = locale.Format(numbers[i], locale_format);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < numbers.Length; i++)
                    {
                        if (numbers[i] != null)
                        {
                            // Custom formats skip that mapping and use the field's own pattern.
                            values[i] = locale.FormatCustom(numbers[i], field.FormatPattern);
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Same mapping and null handling as the template-field overload, but read from the
        /// LFFormat and pattern of a FieldDefinition.
        /// </summary>
        public static String[] GetFormattedStringValues(Obnevio.WebAccess.Common.FieldDefinition fieldDef,
        object[] numbers, LFSO91Lib.LFLocale locale)
        {
            string[] values = null;
            if (numbers != null)
            {
                values = new String[numbers.Length];

                if (fieldDef.LFFormat != LFSO91Lib.Field_Format.FORMAT_CUSTOM)
                {
                    Locale_Format locale_format;
                    if (fieldDef.LFFormat == Field_Format.NUMERIC_FORMAT_EXPONENT) { locale_format = Locale_Format.FORMAT_SCIENTIFIC; }
                    else if (fieldDef.LFFormat == Field_Format.NUMERIC_FORMAT_PERCENT) { locale_format = Locale_Format.FORMAT_PERCENT; }
                    else if (fieldDef.LFFormat == Field_Format.NUMERIC_FORMAT_CURRENCY) { locale_format = Locale_Format.FORMAT_CURRENCY; }
                    else { locale_format = Locale_Format.FORMAT_NUMBERS; }

                    for (int i = 0; i < numbers.Length; i++)
                    {
                        if (numbers[i] != null)
                        {
                            values[i] = locale.Format(numbers[i], locale_format);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < numbers.Length; i++)
                    {
                        if (numbers[i] != null)
                        {
                            values[i] = locale.FormatCustom(numbers[i], fieldDef.pattern);
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Returns whether or not template has any dynamic rule
        /// </summary>
        /// <param name="curEntry">Template to evaluate</param>
        /// <param name="session">Current session object</param>
        /// <returns>True if template has any dynamic rule</returns>
        public static bool GetEntryTemplateHasDynamicRule(ILFHasTemplate curEntry, HttpSessionState session)
        {
            LFDatabase database = curEntry.Database;
            int templateId = GetTemplateIDByEntryID(database, curEntry.ID);
            // -1 means the entry has no template, which counts as no dynamic rule without asking
            // the session.
            if (templateId == -1)
            {
                return false;
            }

            // get session object
            WebAccessSession wasession = WebAccessSession.GetSessionObject(session);
            // The answer comes from WebAccessSession for this database and template ID.
            return wasession.RetreiveTemplateHasDynamicRule(database, templateId);
        }

        /// <summary>
        /// Return the id of the template associated with an entry.
        /// </summary>
        public static int GetTemplateIDByEntryID(LFSO91Lib.LFDatabase db, int entryID)
        {
            // The listing asks only for the template ID column, so a single-entry call fetches
            // just that value.
            LFSO91Lib.LFSingleListingParams param = new LFSO91Lib.LFSingleListingParamsClass();
            param.AddStandardColumn(Column_Type.COL_TEMPLATE_ID);

            LFSO91Lib.LFSingleEntryListing entryListing = (LFSO91Lib.LFSingleEntryListing)db.GetSingleEntryListingByID(entryID, param);

            int templateID = -1;
            // Get the list of Template IDs
            object datum = entryListing.get_DatumByColType(1, Column_Type.COL_TEMPLATE_ID);
            // Both DBNull and null mean no template and leave -1; for the cast the datum is read a
            // second time.
            if (datum != System.DBNull.Value && datum != null)
            {
                templateID = (int)entryListing.get_DatumByColType(1, Column_Type.COL_TEMPLATE_ID);
            }

            return templateID;
        }
        
        /// <summary>
        /// Return the template associated with an entry.
        /// </summary>
        public static LFTemplate GetTemplateByEntryID(LFDatabase db, int entryID, HttpSessionState session)
        {
            //get the id of the template associated with an entry
            int templateID = GetTemplateIDByEntryID(db, entryID);
           
            // No template gives null before any session lookup.
            if (templateID == -1)
            {
                return null;
            }

            // Get the template from the template id
            WebAccessSession wasession = WebAccessSession.GetSessionObject(session);

            return wasession.RetrieveTemplate(db, templateID);
        }

        public static bool IsTemplateField(LFTemplate template, string fieldName, System.Web.SessionState.HttpSessionState session)
        {
            // A null template or an empty name counts as not a template field.
            if (template == null || string.IsNullOrEmpty(fieldName))
            {
                return false;
            }
            WebAccessSession wasession = WebAccessSession.GetSessionObject(session);
            return wasession.RetreiveTemplateHasFieldByName(template.Database, template.ID, fieldName);
        }

        public static bool AreValuesEqual(Object value1, Object value2)
        {
            if (value1 == null && value2 == null)
            {
                return true;
            }

            // Exactly one null value means the values are unequal.
            if (value1 == null != (value2 == null))
            {
                return false;
            }

            try
            {
                // A string is parsed only when it is value1 and value2 is a DateTime; the reverse
                // order is compared without parsing.
                if (value2.GetType() == typeof(DateTime) && value1 is String)
                {
                    value1 = DateTime.Parse(value1 as String);
                }
            }
            catch (Exception)
            {
            }

            // If parsing failed, value1 is still a string, and a string never equals a DateTime.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Returns true if session user has rights on the import template defined in the
        /// settings, or on the parent folder's template when the settings ask for it.
        /// </summary>
        /// <returns>true if session user has rights on required templates</returns>
        public static bool HasRightsForDefaultTemplate(UserSettings.UserSettings settings, LFDatabase db,
            int parentId)
        {
            // The setting holds a template name, nothing for no template, or the marker text
            // asking for the parent folder's template.
            string templateName = settings["[SETTINGS]ImportTemplateName"];
            LFTemplate templ;
            if (templateName == "<Use parent folder's template>")
            {
                templ = MetadataUtility.GetTemplateByEntryID(db, parentId, null);
            }
            else
            {
                templ = string.IsNullOrEmpty(templateName) ? null : db.GetTemplateByName(templateName);
            }

            // With no template resolved there is nothing to check, so the result is true;
            // otherwise the template needs both read and write rights.
            return templ == null ||
                (templ.EffectiveRights.get_HasRight(Access_Right.ACCESS_RIGHT_READ) &&
                templ.EffectiveRights.get_HasRight(Access_Right.ACCESS_RIGHT_WRITE));
        }

        /// <summary>
        /// Assigns default fields for checkin/import
        /// </summary>
        public static bool AssignDefaultTemplate(LFDocument document, UserSettings.UserSettings settings, LFDatabase db)
        {
            // Resolves the template the same way as HasRightsForDefaultTemplate, but with the
            // document's parent folder.
            string templateName = settings["[SETTINGS]ImportTemplateName"];
            LFTemplate templ;
            if (templateName == "<Use parent folder's template>")
            {
                templ = MetadataUtility.GetTemplateByEntryID(db, document.ParentFolder.ID, null);
            }
            else
            {
                templ = string.IsNullOrEmpty(templateName) ? null : db.GetTemplateByName(templateName);
            }

            if (templ != null)
            {
                ILFFieldData fieldData = document.FieldData;
                fieldData.Template = templ;

                // Defaults are set after the template because SetFieldDataDefaults walks
                // fieldData.Template; Update is called only after both steps.
                SetFieldDataDefaults(fieldData);

                fieldData.Update();
            }
            // Returns true whether or not a template was assigned.
            return true;
        }

        /// <summary>
        /// Assigns default fields for ILFFieldData
        /// </summary>
        /// <param name="fieldData">Field data</param>
        public static void SetFieldDataDefaults(ILFFieldData fieldData)
        {
            foreach (LFTemplateField field in fieldData.Template)
            {
                // Fields the user can neither write nor add to are left untouched.
                if (!(field.EffectiveRights.get_HasRight(Access_Right.ACCESS_RIGHT_WRITE) ||
                    field.EffectiveRights.get_HasRight(Access_Right.ACCESS_RIGHT_ADD)))
                {
                    continue;
                }
                switch (field.Type)
                {
                    // Only date, user and time fields receive their template default; fields of
                    // every other type keep their current value.
                    case Field_Type.DATE_TYPE:
                    case Field_Type.USER_TYPE:
                    case Field_Type.TIME_TYPE:
                        object defaultValue = field.Default;
                        fieldData.set_FieldByObject(field, defaultValue);
                        break;
                    default:
						break;
                }
            }
        }

        /// <summary>
        /// Given an array of entries, return an array of all their associated templates' ids
        /// </summary>
        public static List<int> GetAllTemplateIdsByEntriesIDs(ILFDatabase db, int[] entryIds)
        {
            // Null or empty input returns null, not an empty list.
            if (entryIds == null || entryIds.Length == 0)
                return null;

            List<int> templateIds = new List<int>();
            // One parameter set, holding only the template ID column, is reused for every entry.
            LFSingleListingParams param = new LFSingleListingParamsClass();
            param.AddStandardColumn(Column_Type.COL_TEMPLATE_ID);
            foreach (int entryId in entryIds)
            {
                LFSingleEntryListing entryListing = (LFSingleEntryListing)db.GetSingleEntryListingByID(entryId, param);
                // Column 1 is the template ID column, the only one requested. No template yields 0
                // here, not the -1 of GetTemplateIDByEntryID.
                object datum = entryListing.get_Datum(1, 1);
                int templateId = datum==null || datum is System.DBNull? 0: (int)datum;
                // One result per entry in the order of entryIds, duplicates included.
                templateIds.Add(templateId);
            }
            return templateIds;
        }

        public static Field_Type GetFieldType(string s)
        {
            // The codes are case-sensitive; any other string, null included, gives INVALID_TYPE.
            switch (s)
            {
                case "S": return Field_Type.STRING_TYPE;
                case "D": return Field_Type.DATE_TYPE;
                case "A": return Field_Type.USER_TYPE;
                case "T": return Field_Type.TIME_TYPE;
                case "N": return Field_Type.NUMERIC_TYPE;
                case "B": return Field_Type.BOOLEAN_TYPE;
                case "L": return Field_Type.LONG_TYPE;
                case "H": return Field_Type.DOUBLE_TYPE;
                case "I": return Field_Type.INTEGER_TYPE;
                default: return Field_Type.INVALID_TYPE;

            }
        }
    }
}
