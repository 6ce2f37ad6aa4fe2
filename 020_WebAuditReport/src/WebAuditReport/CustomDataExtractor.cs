/*
 * Parses a length-prefixed serialized record into a dictionary of element names and display
 * strings. extractData walks the input one element at a time: name length, name, type tag, value.
 * It hands array values to extractArrayData, which recurses for nested arrays and advances the
 * shared string through a ref parameter, so the outer loop resumes after the closing brace. Dates
 * are shifted to the report's time zone only when report parameters were given. Malformed input
 * surfaces as exceptions from Convert or Substring, and an unknown type tag throws
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using WebAuditReport.TimezoneConverter;

namespace WebAuditReport
{
    public class CustomDataExtractor
    {

        #region vars

        /// <summary>
        /// Type tags as they appear between an element's name and its value.
        /// </summary>
        private const String ARRAY_VAL      = "array";
        private const String BIGINT_VAL		= "bigint_val";
        private const String BIN_VAL        = "bin_val";
        private const String BOOL_VAL       = "bool_val";
        private const String INT_VAL        = "int_val";
        private const String STR_VAL        = "str_val";
        private const String DEC_VAL        = "dec_val";
        private const String DATE_VAL       = "date_val";
        private const String NULL_VAL       = "null_val";

        /// <summary>
        /// Rebuilt on each setData call and handed out by the Dictionary property.
        /// </summary>
        private Dictionary<String, String> dictionary;
        /// <summary>
        /// Null when the parameterless constructor is used, which leaves date values as their raw
        /// text.
        /// </summary>
        private OverallReportParams param;

        #endregion
        #region Public

        public CustomDataExtractor()
        {
            dictionary = new Dictionary<String, String>();
        }

        public CustomDataExtractor(String data, OverallReportParams paramIn) : this()
        {
            param = paramIn;
            setData(data);
        }

        /// <summary>
        /// Starts a fresh dictionary before parsing, so results from an earlier input are not mixed
        /// into the new ones.
        /// </summary>
        public void setData(String data)
        {
            if (dictionary != null)
            {
                dictionary = new Dictionary<String, String>();
            }
            extractData(data);
        }

        private void extractData(String data)
        {
            Int32 index;
            String toParse = String.Copy(data);
            // Element layout traced for 4:name;int_val:5; — 4 is the name length, name is read,
            // and the one separator after it is skipped. int_val is the tag, and the value runs to
            // the next semicolon, giving name = 5 and an empty remainder. A repeated name makes
            // Dictionary.Add throw ArgumentException.
            while (toParse.Length > 0)
            {
                // get the length of the element name
                index = toParse.IndexOf(':');
                Int32 nameLength = Convert.ToInt32(toParse.Substring(0, index));
                toParse = toParse.Substring(index + 1);
                // get the name of the element
                String keyName = toParse.Substring(0, nameLength);
                toParse = toParse.Substring(nameLength + 1);
                // get the type
                index = toParse.IndexOf(':');
                String type = toParse.Substring(0, index);
                toParse = toParse.Substring(index + 1);
                if (!(type.Equals(STR_VAL)) && !(type.Equals(ARRAY_VAL))) // str_val is encoded differently and array has been processed and we should not have any input
                {
                    // move to the next ';'
                    index = toParse.IndexOf(';') < 0 ? toParse.Length : toParse.IndexOf(';');
                }
                String val;
                DateTime date; 
                if (type.Equals(BIGINT_VAL)) // parse based on the type
                {
                    val = Convert.ToInt64(toParse.Substring(0, index)).ToString();
                }
                else if (type.Equals(BIN_VAL))
                {
                    val = toParse.Substring(0, index);
                }
                else if (type.Equals(BOOL_VAL))
                {
                    // Any non-zero integer reads as True.
                    val = Convert.ToInt32(toParse.Substring(0, index)) == 0 ? "False" : "True";
                }
                else if (type.Equals(DATE_VAL)) 
                {
                    val = toParse.Substring(0, index);
                    // If no parameters exist or the text does not parse as a date, the raw text is
                    // kept.
                    if (param != null && DateTime.TryParse(toParse.Substring(0, index), out date))
                    {
                        val = String.Format("{0}", TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, date));
                    }
                }
                else if (type.Equals(DEC_VAL))
                {
                    val = Convert.ToDecimal(toParse.Substring(0, index)).ToString();
                }
                else if (type.Equals(INT_VAL))
                {
                    val = Convert.ToInt32(toParse.Substring(0, index)).ToString();
                }
                else if (type.Equals(STR_VAL))
                {
                    // the string length is encoded
                    index = toParse.IndexOf(':');
                    // String values carry their own length, so 2:hi; yields hi, and the text may
                    // itself contain colons and semicolons.
                    nameLength = Convert.ToInt32(toParse.Substring(0, index));
                    toParse = toParse.Substring(index + 1);
                    // get the length of the element name
                    val = toParse.Substring(0, nameLength);
                    // Setting index to the end of the text lets the shared step below skip the
                    // semicolon that follows it.
                    index = nameLength;
                }
                else if (type.Equals(ARRAY_VAL))
                {
                    // extractArrayData has already consumed the array through its closing brace,
                    // leaving at most the following semicolon, which index 0 makes the step below
                    // drop.
                    val = extractArrayData(ref toParse);
                    index = 0;
                }
                else if (type.Equals(NULL_VAL))
                {
                    val = "NULL";
                }
                else
                {
                    throw new NotImplementedException(" value type is not implemented");
                }
                // Skips the value plus its one-character separator; when nothing follows, the
                // remainder becomes empty and the loop ends.
                toParse = toParse.Length > index ? toParse.Substring(index + 1) : ""; // make sure retired array data does not get in the way
                // A lone separator left after a value is discarded so it is not read as another
                // element.
                if (toParse == ";")
                {
                    toParse = "";
                }
                // add the name and the value
                dictionary.Add(keyName, val);
            }
        }

        /// <summary>
        /// Reads array elements, each a type tag and value without a name, up to the matching
        /// closing brace, and returns them as bracketed text. Traced for {int_val:1;int_val:2;};
        /// both values are read, the loop stops at the brace, the result is [1, 2], and data is
        /// left as a single semicolon.
        /// </summary>
        private String extractArrayData(ref String data)
        {
            String val = "[";
            // get rid of the {
            data = data.Substring(1);
            // After a nested array, data starts just past that array's brace and separator, so
            // this check sees the next element or the outer closing brace.
            while (data[0] != '}')
            {
                // get the type
                Int32 index = data.IndexOf(':');
                String type = data.Substring(0, index);
                data = data.Substring(index + 1);
                if (!(type.Equals(STR_VAL)) && !(type.Equals(ARRAY_VAL))) // str_val is encoded differently and array has been processed and we should not have any input
                {
                    // move to the next ';'
                    index = data.IndexOf(';');
                }
                String aVal;
                DateTime date;
                if (type.Equals(BIGINT_VAL)) // parse based on the type
                {
                    Int64 bigval = Convert.ToInt64(data.Substring(0, index));
                    aVal = bigval.ToString();
                }
                else if (type.Equals(BIN_VAL))
                {
                    aVal = data.Substring(0, index);
                }
                else if (type.Equals(BOOL_VAL))
                {
                    aVal = Convert.ToInt32(data.Substring(0, index)) == 0 ? "False" : "True";
                }
                else if (type.Equals(DATE_VAL))
                {
                    aVal = data.Substring(0, index);
                    if (param != null && DateTime.TryParse(data.Substring(0, index), out date))
                    {
                        aVal = String.Format("{0}", TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, date));
                    }
                }
                else if (type.Equals(DEC_VAL))
                {
                    Decimal decimalVal = Convert.ToDecimal(data.Substring(0, index));
                    aVal = decimalVal.ToString();
                }
                else if (type.Equals(INT_VAL))
                {
                    Int32 intVal = Convert.ToInt32(data.Substring(0, index));
                    aVal = intVal.ToString();
                }
                else if (type.Equals(STR_VAL))
                {
                    // the string length is encoded
                    index = data.IndexOf(':');
                    Int32 strLen = Convert.ToInt32(data.Substring(0, index));
                    data = data.Substring(index + 1);
                    // get the length of the element name
                    aVal = data.Substring(0, strLen);
                    // move to the next ';'
                    index = strLen;
                }
                else if (type.Equals(ARRAY_VAL))
                {
                    // Recursion renders a nested array as bracketed text inside the outer list,
                    // for example [1, [2, 3]].
                    aVal = extractArrayData(ref data);
                    // chomp the last ;
                    index = 0;
                }
                else if (type.Equals(NULL_VAL))
                {
                    aVal = "NULL";
                }
				else
                {
                    throw new NotImplementedException(" value type is not implemented");
                }
                // Skips the value and its semicolon, so the loop next sees a type tag or the
                // closing brace.
                data = data.Substring(index + 1);
                // add the name and the value
                val = val + aVal + ", ";
            }
            // Strips the trailing comma and space; an empty array {} never enters the loop and
            // yields [].
            val = val.TrimEnd(new Char [] {' ',','});
            val += "]";
            // chomp the last }
            data = data.Length > 1 ? data.Substring(1) : "";
            return val;
        }

        #endregion

        /// <summary>
        /// A reference taken before a later setData call keeps the earlier results, because setData
        /// assigns a new dictionary instead of clearing this one.
        /// </summary>
        public Dictionary<String, String> Dictionary
        {
            get
            {
                return dictionary;
            }
        }
    }
}
