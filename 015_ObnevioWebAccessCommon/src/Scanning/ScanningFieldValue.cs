using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// A field name with its values, used to read field data from an entry and to write it back.
    /// </summary>
    public class ScanningFieldValue
    {
        #region Create Methods

        public static ScanningFieldValue Create(string fieldName,object[] fieldValues)
        {
            return new ScanningFieldValue(fieldName, fieldValues);
        }

        /// <summary>
        /// Turns entry field data into name/value pairs. A null single value is skipped, and a
        /// scalar value is wrapped in a one-element array.
        /// </summary>
        public static List<ScanningFieldValue> Create(LFSO91Lib.ILFFieldData fieldData)
        {
            List<ScanningFieldValue> fieldValueData = new List<ScanningFieldValue>();
            for (int i = 1; i <= fieldData.FieldCount; i++)
            {
                ScanningFieldValue fieldValue = null;
                Object fieldContents = fieldData.get_FieldByIndex(i);

                if (fieldContents is Array)
                {
                    // Assumes an array value is object[]. Other array element types fail at this
                    // cast.
                    fieldValue = Create(fieldData.get_FieldName(i), (object[])fieldContents);
                }
                else
                {
                    if (fieldContents == null)
                    {
                        continue;
                    }
                    fieldValue = Create(fieldData.get_FieldName(i), new object[] { fieldContents });
                }
                fieldValueData.Add(fieldValue);
            }
            return fieldValueData;
        }

        /// <summary>
        /// Writes each supplied value to the entry's fields. Returns false only when nothing was
        /// supplied. A value skipped for lack of rights still gives true.
        /// </summary>
        public static bool AssignFields(LFSO91Lib.LFDatabase repository, LFSO91Lib.ILFFieldData fieldData,
            ScanningFieldValue[] scanningFieldValues, bool isNewDocument)
        {
            if (scanningFieldValues == null || scanningFieldValues.Length == 0)
            {
                return false;
            }

            foreach (ScanningFieldValue sfv in scanningFieldValues)
            {
                SetField(repository, fieldData, sfv.FieldName, sfv.FieldValue, isNewDocument);
            }

            return true;
        }


        /// <summary>
        /// New documents need the create right and existing ones need the edit right. Without the
        /// right the value is dropped silently.
        /// </summary>
        private static void SetField(LFSO91Lib.LFDatabase repository, LFSO91Lib.ILFFieldData fieldData, string fieldName, object[] vals, bool isNewDoc)
        {


            LFSO91Lib.ILFTemplateField fieldInfo = repository.GetTemplateFieldByName(fieldName);
            LFSO91Lib.ILFEffectiveRights templEffRights = fieldInfo.EffectiveRights;

            if (isNewDoc && !(templEffRights.get_HasRight(LFSO91Lib.Access_Right.ACCESS_RIGHT_CREATE)))

            {
                return;
            }
            else if (!isNewDoc && !(templEffRights.get_HasRight(LFSO91Lib.Access_Right.ACCESS_RIGHT_EDIT)))
            {
                return;
            }

            // On an existing document an empty value is still written when the field currently has
            // content, so the field gets cleared. If both are empty nothing is written.
            if (!isNewDoc)
            {
                string currentValue = fieldData.get_FieldAsString(fieldName);
                if (!string.IsNullOrEmpty(currentValue) || !ScanningFieldValue.IsEmpty(vals))
                {
                    SetField(fieldData, fieldName, vals);
                }
            }
            else
            {
                if (!ScanningFieldValue.IsEmpty(vals))
                {
                    SetField(fieldData, fieldName, vals);
                }
            }
        }

        /// <summary>
        /// Treats null, "", an empty array, or a one-element array holding null or "" as empty. Two
        /// empty strings do not count as empty.
        /// </summary>
        private static bool IsEmpty(object value)
        {
            if (value == null || (value is string && (string)value == string.Empty))
            {
                return true;
            }
            if (value is Array)
            {
                Array valueAsArray = value as Array;
                if (valueAsArray.Length == 0 || (valueAsArray.Length == 1 && valueAsArray.GetValue(0) == null) ||
                    (valueAsArray.Length == 1 && valueAsArray.GetValue(0) is string && (string)valueAsArray.GetValue(0) == string.Empty))
                {
                    return true;
                }
            }
            return false;
        }



        private static void SetField(LFSO91Lib.ILFFieldData fieldData, string fieldName, object[] vals)
        {
            LFSO91Lib.Field_Type fieldType = fieldData.get_FieldType(fieldName);
            // Date and time fields take strings parsed with the server's current culture. Text
            // that does not parse is passed through unchanged for the repository to handle.
            if (fieldType == LFSO91Lib.Field_Type.ILF_DATE || fieldType == LFSO91Lib.Field_Type.ILF_TIME || fieldType == LFSO91Lib.Field_Type.ILF_TIMESTAMP)
            {
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                object[] dates = new object[vals.Length];
                int dateIndex = 0;
                foreach ( object date in vals )
                {
                    DateTime dateTime;
                    if (DateTime.TryParse(date as string, culture, System.Globalization.DateTimeStyles.None, out dateTime))
                    {
                        dates[dateIndex] = dateTime;
                    }
                    else
                    {
                        dates[dateIndex] = date;
                    }
                    dateIndex++;
                }
                fieldData.set_Field(fieldName, dates);
            }
            else
            {
                fieldData.set_Field(fieldName, vals);
            }
        }

        #endregion Create Methods

        #region Static Members
        /// <summary>
        /// One shared empty array, so a default-constructed value has Length 0 and ToString never
        /// sees a null array.
        /// </summary>
        private static object[] Empty = new object[] { };
        #endregion Static Members

        #region Private Members
        private string fieldName;
        private object[] fieldValue = Empty;
        #endregion Private Members

        #region Constructors

        public ScanningFieldValue()
        { }

        public ScanningFieldValue(string fieldName, object[] fieldValue)
        {
            this.fieldName = fieldName;
            this.fieldValue = fieldValue;
        }

        #endregion Constructors

        #region Properties

        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public object[] FieldValue
        {
            get { return fieldValue; }
            set { fieldValue = value; }
        }

        #endregion Properties

        #region System.Object Overridden Methods

        public override string ToString()
        {
            return string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("X_COUNT_PROMPT_Y_FORMATTER"), this.fieldName, this.fieldValue.Length);
        }

        #endregion System.Object Overridden Methods
    }
}
