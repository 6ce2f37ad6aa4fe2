/*
 * Builds a display-ready record of one entry field for a detail page: an HTML-encoded name, an id,
 * write and conflict flags, a raw value and a formatted display value. The constructors take the
 * field from different sources: a PropVal paired with either an LFTemplateField or a
 * FieldDefinition, an ILFFieldData read by index, or explicit name, value and type arguments. The
 * three source-based constructors share one shape. BLOB fields shrink to their byte length,
 * multi-valued date/time and number fields become arrays of formatted strings, and multi-valued
 * strings pass through unchanged. Single values are formatted either by the private
 * GetFieldDisplayValue helpers or by the data object itself. Within this class the public fields
 * are written only by the constructors, so each instance reflects the source it was built from.
 */
using System;
using System.Text;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;
using System.Globalization;
using System.Web;
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Container class to return entry fields
    /// </summary>
    public class EntryFieldValue
    {
        /// <summary>
        /// HTML-encoded by every constructor except the parameterless one, which leaves it null, so
        /// the text can be written into markup as is.
        /// </summary>
        public String name;
        public int id;
        public bool allowWrite;
        public bool allowWriteOnNew;
        public bool isConflicted;
        public bool appliedToAllEntries;
        /// <summary>
        /// Only the parameterless constructor assigns fieldFormListHTML, so instances built by any
        /// other constructor carry null in it, while inFieldFormQuery is false everywhere through
        /// its initializer.
        /// </summary>
        public bool inFieldFormQuery = false;
        public string fieldFormListHTML;
        /// <summary>
        /// Holds mixed types: an int byte count for BLOBs, a session-formatted string for single
        /// DateTime values, an array for multi-valued fields, or the raw value otherwise.
        /// </summary>
        public Object value;
        /// <summary>
        /// Typed as Object because it can hold a single string, a string[] of formatted values, or
        /// the raw value array of a multi-valued string field. The explicit-value constructors
        /// never set it, so it stays null there.
        /// </summary>
        public Object strValue;
        /// <summary>
        /// Set only by the eleven-parameter constructor; every other constructor leaves it at the
        /// bool default, false.
        /// </summary>
        public Boolean isNoCheck;
        public EntryFieldValue()
        {
            name = null;
            id = 0;
            allowWrite = false;
            allowWriteOnNew = false;
            isConflicted = false;
            // appliedToAllEntries defaults to true here, unlike the other flags, while strValue
            // and isNoCheck are left at null and false.
            appliedToAllEntries = true;
            value = null;
            inFieldFormQuery = false;
            fieldFormListHTML = "";
        }

        /// <summary>
        /// A constructor for creating the field info for the detail page. It is to be used for property values that are courtesy of the DOM
        /// </summary>
        /// <param name="locale"></param>
        /// <param name="field"></param>
        /// <param name="isConflicted"></param>
        /// <param name="Server"></param>
        public EntryFieldValue(PropVal propVal, LFLocale locale, LFTemplateField field, bool isConflicted_, bool appliedToAllEntries_, bool allowWrite_, bool allowWriteOnNew_, HttpServerUtility Server, HttpSessionState session)
        {
            // Passing null for Server falls back to the current request's server utility, which
            // requires an active HTTP context when the constructor runs.
            HttpServerUtility serverInstance = (Server == null) ? HttpContext.Current.Server : Server;
            string name_ = propVal.Name;
            id = propVal.ID;
            name = serverInstance.HtmlEncode(name_);
            isConflicted = isConflicted_;
            appliedToAllEntries = appliedToAllEntries_;
            allowWrite = allowWrite_;
            allowWriteOnNew = allowWriteOnNew_;
            // Only the size of a BLOB is kept, and Value must have at least one element. A
            // 2048-byte blob gives value 2048 and strValue "2048", and a first element that is not
            // a byte[] gives 0.
            if (propVal.FieldType == Field_Type.BLOB)
            {
                byte[] blob = propVal.Value[0] as byte[];
                value = (blob == null) ? 0 : blob.Length;
                strValue = value.ToString();
            }
            else if (field.MultiValued)
            {
                // Only date/time, number and string-like types are handled for multi-valued
                // fields; BLOBs were already caught above.
                switch (propVal.FieldType)
                {
                    case Field_Type.Date:
                    case Field_Type.Time:
                    case Field_Type.Timestamp:
                        Object[] objValues = propVal.Value;
                        // The output array is sized to the input, so null slots stay null and a
                        // null Value yields an empty array rather than null.
                        string[] dateTimes = new string[objValues == null ? 0 : objValues.Length];
                        if (objValues != null)
                            for (int j = 0; j < objValues.Length; j++)
                            {
                                if (objValues[j] != null)
                                    dateTimes[j] = DateTimeUtil.DateTimeToNiceString((DateTime)objValues[j], session);
                            }
                        value = dateTimes;
                        // strValue is built separately from the whole value array, so it need not
                        // match the per-element strings stored in value.
                        strValue = DateTimeUtil.GetFieldStrings(field, propVal.Value, session);
                        break;
                    case Field_Type.Integer:
                    case Field_Type.Double:
                    case Field_Type.Currency:
                        {
                            Object[] numberValues = propVal.Value;
                            string[] formattedValues = new string[(numberValues == null ? 0 : numberValues.Length)];
                            // The array allocated on the line above is immediately replaced by the
                            // helper's result, so the helper alone decides the length and contents
                            // of strValue.
                            formattedValues = MetadataUtility.GetFormattedStringValues(field, numberValues, locale);
                            value = numberValues;
                            strValue = formattedValues;
                            break;
                        }
                    case Field_Type.String:
                    case Field_Type.Keyword95:
                        value = propVal.Value;
                        // For string-like fields value and strValue share the same array
                        // reference, or strValue becomes an empty string when there is no value.
                        strValue = (value == null) ? "" : value;
                        break;
                    default:
                        // Any other multi-valued type throws, so adding a new field type requires
                        // a case here.
                        throw new NotImplementedException();
                }
            }
            else
            {
                // The stored value gets the session-formatted DateTime, while strValue is computed
                // from the untouched first element using the field's format, so the two can differ
                // for date fields.
                value = propVal.Value[0];
                if (value != null && value.GetType() == typeof(System.DateTime))
                {
                    value = DateTimeUtil.DateTimeToNiceString((DateTime)value, session);
                }
                strValue = GetFieldDisplayValue(propVal.Value[0], field, locale);
            }
        }

        /// <summary>
        /// A constructor for creating the field info for the detail page. It is to be used for property values that are courtesy of the DOM
        /// </summary>
        /// <param name="locale"></param>
        /// <param name="fieldDef"></param>
        /// <param name="isConflicted"></param>
        /// <param name="Server"></param>
        public EntryFieldValue(PropVal propVal, LFLocale locale, FieldDefinition fieldDef, bool isConflicted_, bool appliedToAllEntries_, bool allowWrite_, bool allowWriteOnNew_, HttpServerUtility Server, HttpSessionState session)
        {
            // Mirrors the LFTemplateField constructor step for step, but reads multiValue,
            // LFFormat and pattern from the FieldDefinition and calls the overloads that accept
            // it.
            HttpServerUtility serverInstance = (Server == null) ? HttpContext.Current.Server : Server;
            string name_ = propVal.Name;
            id = propVal.ID;
            name = serverInstance.HtmlEncode(name_);
            isConflicted = isConflicted_;
            appliedToAllEntries = appliedToAllEntries_;
            allowWrite = allowWrite_;
            allowWriteOnNew = allowWriteOnNew_;
            if (propVal.FieldType == Field_Type.BLOB)
            {
                byte[] blob = propVal.Value[0] as byte[];
                value = (blob == null) ? 0 : blob.Length;
                strValue = value.ToString();
            }
            else if (fieldDef.multiValue)
            {
                switch (propVal.FieldType)
                {
                    case Field_Type.Date:
                    case Field_Type.Time:
                    case Field_Type.Timestamp:
                        Object[] objValues = propVal.Value;
                        string[] dateTimes = new string[objValues == null ? 0 : objValues.Length];
                        if (objValues != null)
                            for (int j = 0; j < objValues.Length; j++)
                            {
                                if (objValues[j] != null)
                                    dateTimes[j] = DateTimeUtil.DateTimeToNiceString((DateTime)objValues[j], session);
                            }
                        value = dateTimes;
                        strValue = DateTimeUtil.GetFieldStrings(fieldDef, propVal.Value, session);
                        break;
                    case Field_Type.Integer:
                    case Field_Type.Double:
                    case Field_Type.Currency:
                        {
                            Object[] numberValues = propVal.Value;
                            string[] formattedValues = new string[(numberValues == null ? 0 : numberValues.Length)];
                            formattedValues = MetadataUtility.GetFormattedStringValues(fieldDef, numberValues, locale);
                            value = numberValues;
                            strValue = formattedValues;
                            break;
                        }
                    case Field_Type.String:
                    case Field_Type.Keyword95:
                        value = propVal.Value;
                        strValue = (value == null) ? "" : value;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            else
            {
                value = propVal.Value[0];
                if (value != null && value.GetType() == typeof(System.DateTime))
                {
                    value = DateTimeUtil.DateTimeToNiceString((DateTime)value, session);
                }
                strValue = GetFieldDisplayValue(propVal.Value[0], fieldDef, locale);
            }
        }

        /// <summary>
        /// Checked in order: Loc_Custom uses the pattern, Loc_Undefined uses plain ToString, an
        /// empty pattern maps the format to a Locale_Format, and any other non-empty pattern is
        /// applied as a custom pattern even though the format is not Loc_Custom. A null value gives
        /// an empty string.
        /// </summary>
        private string GetFieldDisplayValue(object value, LFTemplateField field, LFLocale locale)
        {
            string sReturn = string.Empty;
            if (value != null)
            {
                if(field.Format == Field_Format.Loc_Custom)
                    sReturn = locale.FormatCustom(value, field.FormatPattern);
                else if (field.Format == Field_Format.Loc_Undefined)
                {
                    sReturn = value.ToString();
                }
                else if (string.IsNullOrEmpty(field.FormatPattern))
                    sReturn = locale.Format(value, ConvertField_FormatToLocale_Format(field.Format));
                else
                    sReturn = locale.FormatCustom(value, field.FormatPattern);
            }
            else
            {
                sReturn = "";
            }
            return sReturn;
        }
        
        /// <summary>
        /// Same decision order as the LFTemplateField overload, using LFFormat and pattern from the
        /// field definition.
        /// </summary>
        private string GetFieldDisplayValue(object value, FieldDefinition fieldDef, LFLocale locale)
        {
            string sReturn = string.Empty;
            if (value != null)
            {
                if (fieldDef.LFFormat == Field_Format.Loc_Custom)
                    sReturn = locale.FormatCustom(value, fieldDef.pattern);
                else if (fieldDef.LFFormat == Field_Format.Loc_Undefined)
                {
                    sReturn = value.ToString();
                }
                else if (string.IsNullOrEmpty(fieldDef.pattern))
                    sReturn = locale.Format(value, ConvertField_FormatToLocale_Format(fieldDef.LFFormat));
                else
                    sReturn = locale.FormatCustom(value, fieldDef.pattern);
            }
            else
            {
                sReturn = "";
            }
            return sReturn;
        }
        /// <summary>
        /// Maps ten formats one to one by name. Any other format reaching here, such as a time/date
        /// variant not listed, throws ArgumentException, which propagates out of
        /// GetFieldDisplayValue and the constructor.
        /// </summary>
        private Locale_Format ConvertField_FormatToLocale_Format(Field_Format ff)
        {
            switch (ff)
            {
                case Field_Format.Loc_ISODate: return Locale_Format.Loc_ISODate;
                case Field_Format.Loc_Time: return Locale_Format.Loc_Time;
                case Field_Format.Loc_Time24: return Locale_Format.Loc_Time24;
                case Field_Format.Loc_ISODateTime: return Locale_Format.Loc_ISODateTime;
                case Field_Format.Loc_ISODateTime24: return Locale_Format.Loc_ISODateTime24;
                case Field_Format.Loc_JulianDate: return Locale_Format.Loc_JulianDate;
                case Field_Format.Loc_Currency: return Locale_Format.Loc_Currency;
                case Field_Format.Loc_Number: return Locale_Format.Loc_Number;
                case Field_Format.Loc_MMDDYYYY: return Locale_Format.Loc_MMDDYYYY;
                case Field_Format.Loc_DDMMYYYY: return Locale_Format.Loc_DDMMYYYY;
                default:
                    throw new ArgumentException("No valid mapping exist for this Field_Format value.");
            }
        }

        /// <summary>
        /// Reads the field from an ILFFieldData by position instead of from a PropVal, and resolves
        /// the template field by name. Supplemental fields come from the data object, and all
        /// others come from the template with a cast to LFTemplateField.
        /// </summary>
        public EntryFieldValue(ILFFieldData data, LFLocale locale, int index, bool isConflicted_, bool appliedToAllEntries_, bool allowWrite_, bool allowWriteOnNew_, HttpServerUtility Server, HttpSessionState session)
        {
            HttpServerUtility serverInstance = (Server == null) ? HttpContext.Current.Server : Server;
            string name_ = data.get_FieldName(index);
            LFTemplateField field = (data.get_IsSupplementalField(name_)) ? data.get_FieldObject(name_) : (LFTemplateField)data.Template.get_ItemByName(name_);
            id = field.ID;
            name = serverInstance.HtmlEncode(name_);
            isConflicted = isConflicted_;
            appliedToAllEntries = appliedToAllEntries_;
            allowWrite = allowWrite_;
            allowWriteOnNew = allowWriteOnNew_;
            if (field.Type == Field_Type.BLOB)
            {
                // A data source that cannot return BLOB contents signals this with
                // NotImplementedException, which is treated as a zero-length blob so the
                // constructor still completes.
                try
                {
                    byte[] blob = data.get_FieldByIndex(index) as byte[];
                    value = (blob == null) ? 0 : blob.Length;
                }
                catch (NotImplementedException)
                {
                    value = 0;
                }
                strValue = value.ToString();
            }
            else if (field.MultiValued)
            {
                switch (field.Type)
                {
                    case Field_Type.Date:
                    case Field_Type.Time:
                    case Field_Type.Timestamp:
                        // The cast assumes a multi-valued date field returns an object array; a
                        // null result is handled below, but any other type throws
                        // InvalidCastException.
                        Object[] objValues = (Object[])data.get_FieldByIndex(index);
                        string[] dateTimes = new string[objValues == null ? 0 : objValues.Length];
                        if (objValues != null)
                            for (int j = 0; j < objValues.Length; j++)
                            {
                                if (objValues[j] != null)
                                    dateTimes[j] = DateTimeUtil.DateTimeToNiceString((DateTime)objValues[j], session);
                            }
                        value = dateTimes;
                        // Unlike the PropVal constructors, the whole data object is passed, so the
                        // helper reads the field values itself.
                        strValue = DateTimeUtil.GetFieldStrings(field, data, session);
                        break;
                    case Field_Type.Integer:
                    case Field_Type.Double:
                    case Field_Type.Currency:
                        {
                            Object[] numberValues = (Object[])data.get_FieldByIndex(index);
                            string[] formattedValues = new string[(numberValues == null ? 0 : numberValues.Length)];
                            // Formatting happens inline here rather than through MetadataUtility.
                            // A null array leaves formattedValues empty, and null elements leave
                            // null strings at their positions.
                            if (numberValues != null)
                            {
                                if (field.Format != Field_Format.Loc_Custom)
                                {
                                    // Any non-custom format other than Julian date, 24-hour time,
                                    // ISO date, number or currency falls back to Loc_MMDDYYYY.
                                    Locale_Format flf = (field.Format == Field_Format.Loc_JulianDate) ? Locale_Format.Loc_JulianDate : (field.Format == Field_Format.Loc_Time24) ? Locale_Format.Loc_Time24 : (field.Format == Field_Format.Loc_ISODate) ? Locale_Format.Loc_ISODate : (field.Format == Field_Format.Loc_Number) ? Locale_Format.Loc_Number : (field.Format == Field_Format.Loc_Currency) ? Locale_Format.Loc_Currency : Locale_Format.Loc_MMDDYYYY;
                                    for (int j = 0; j < numberValues.Length; j++)
                                    {
                                        if (numberValues[j] != null)
                                            formattedValues[j] = locale.Format(numberValues[j], flf);
                                    }
                                }
                                else
                                {
                                    for (int j = 0; j < numberValues.Length; j++)
                                    {
                                        if (numberValues[j] != null)
                                            formattedValues[j] = locale.FormatCustom(numberValues[j], field.FormatPattern);
                                    }
                                }
                            }
                            value = numberValues;
                            strValue = formattedValues;
                            break;
                        }
                    case Field_Type.String:
                    case Field_Type.Keyword95:
                        value = data.get_FieldByIndex(index);
                        strValue = (value == null) ? "" : value;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            else
            {
                value = data.get_FieldByIndex(index);
                if (value != null && value.GetType() == typeof(System.DateTime))
                {
                    value = DateTimeUtil.DateTimeToNiceString((DateTime)value, session);
                }
                // The display string comes from the data object's own conversion, not from
                // GetFieldDisplayValue, so formatting rules here depend on that implementation.
                strValue = data.get_FieldByIndexAsString(index);
            }
        }

        /// <summary>
        /// Note that this constructor should never been used with a BLOB or an array of BLOBs.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="isConflicted"></param>
        /// <param name="value"></param>
        /// <param name="Server"></param>
        public EntryFieldValue(string name, int id, bool isConflicted, bool appliedToAllEntries, object value, Field_Type type, bool allowWrite, bool allowWriteOnNew, HttpServerUtility server, HttpSessionState session)
        {
            // This constructor takes the value and type directly and never sets strValue, so
            // callers that read strValue get null.
            HttpServerUtility serverInstance = (server == null) ? HttpContext.Current.Server : server;
            this.name = serverInstance.HtmlEncode(name);
            this.id = id;
            this.allowWrite = allowWrite;
            this.allowWriteOnNew = allowWriteOnNew;
            this.isConflicted = isConflicted;
            this.appliedToAllEntries = appliedToAllEntries;
            if (type == Field_Type.BLOB)
            {
                byte[] blob = value as byte[];
                // A BLOB field whose value is not a byte array is logged with the already encoded
                // name and recorded as length 0 instead of failing.
                if (blob == null)
                {
                    Logger.LogMessage(Logger.LogLevel.Important, "Field {0} has an invalid value.", this.name);
                    this.value = 0;
                }
                else
                {
                    this.value = blob.Length;
                }
            }
            else
            {
                if (value != null && value.GetType() == typeof(System.DateTime))
                {
                    try
                    {
                        // Single dates use the invariant culture and a fixed pattern with a
                        // four-digit year, slashes and a 24-hour clock, so the result does not
                        // depend on the session's locale.
                        this.value = ((DateTime)value).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        //This exception is due to the fact that the value is a system max value.
                        if (type == Field_Type.Time)
                        {
                            this.value = DateTimeUtil.GetString(((DateTime)value).AddYears(1), "yyyy/MM/dd HH:mm:ss", session).Replace("-", "/");
                        }
                        else
                        {
                            throw e;
                        }
                    }
                }
                else if (value != null && value is object[])
                {
                    // The array is converted in place: DateTime elements in the caller's array are
                    // overwritten with strings, and that same array becomes value.
                    object[] objects = (object[])value;
                    for (int i = 0; i < objects.Length; i++)
                    {
                        if (objects[i] != null && objects[i].GetType() == typeof(System.DateTime))
                        {
                            try
                            {
                                // Array elements go through the session-aware
                                // DateTimeUtil.GetString, then dashes are replaced with slashes so
                                // the output matches the slash-separated single-value format.
                                objects[i] = DateTimeUtil.GetString((System.DateTime)objects[i], "yyyy/MM/dd HH:mm:ss", session).Replace("-", "/");
                            }
                            catch (Exception e)
                            {
                                //This exception is due to the fact that the value is a system max value.
                                if (type == Field_Type.Time)
                                {
                                    objects[i] = DateTimeUtil.GetString(((DateTime)objects[i]).AddYears(1), "yyyy/MM/dd HH:mm:ss", session).Replace("-", "/");
                                }
                                else
                                {
                                    throw e;
                                }
                            }
                        }
                    }
                    this.value = objects;
                }
                else
                {
                    // Non-date scalars and null are stored exactly as passed.
                    this.value = value;
                }
            }
        }
        /// <summary>
        /// Runs the ten-parameter constructor first and then sets isNoCheck, which is the only
        /// place this flag becomes true.
        /// </summary>
        public EntryFieldValue(string name, int id, bool isConflicted, bool appliedToAllEntries, object value, Field_Type type, bool allowWrite, bool allowWriteOnNew, bool isNoCheck, HttpServerUtility server, HttpSessionState session)
            : this( name,  id,  isConflicted,  appliedToAllEntries,  value,  type,  allowWrite,  allowWriteOnNew, server,  session)
        {
            this.isNoCheck = isNoCheck;
        }
    }
}
