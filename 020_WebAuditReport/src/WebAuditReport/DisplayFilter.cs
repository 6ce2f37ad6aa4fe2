/*
 * Turns raw database cell values into text or objects for three outputs: the report page, charts
 * and CSV export. The abstract base chains its defaults, so FormatForCSV and FormatForChart fall
 * back to FormatForReport, which falls back to ToString. Each subclass overrides only the outputs
 * it treats differently. GetFilter maps a DisplayFilterType to a new filter, returns null for
 * NULL, and throws for types it does not list. Several subclasses return an empty string for
 * DBNull and translate numeric codes into localized or named text, while the date filters convert
 * UTC values for CSV only.
 */
using System;
using Resources;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using WebAuditReport.TimezoneConverter;


namespace WebAuditReport
{
    /// <summary>
    /// An hierarchy of display filters.  A filter is an object that
    /// reformats a sql data cell value for display in the results page.
    /// For example, a Path filter might transform C:\\Temp to Temp
    /// </summary>
    public abstract class DisplayFilter
    {
        /// <summary>
        /// Holds the type this filter was created for; subclasses pass their argument through,
        /// except WatermarkFilter, which fixes WATERMARK.
        /// </summary>
        public readonly DisplayFilterType type;

        /// <summary>
        /// Construct a display filter of the given type.
        /// </summary>
        public DisplayFilter(DisplayFilterType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Prepare the given data to be formatted for use within the audit report.
        /// </summary>
        public virtual object FormatForReport(OverallReportParams param, object data)
        {
            // Default for every output a subclass does not override: the value's own ToString
            // text.
            return data.ToString();
        }

        /// <summary>
        /// Prepare the given data to be formatted for use within the chart.
        /// </summary>
        public virtual object FormatForChart(OverallReportParams param, object data)
        {
            return FormatForReport(param, data);
        }

        /// <summary>
        /// Prepare the given data to be formatted for use within a CSV export.
        /// </summary>
        public virtual string FormatForCSV(OverallReportParams param, object data)
        {
            // Calls ToString on the report result because FormatForReport may return a non-string
            // object, as the date filters do.
            return FormatForReport(param, data).ToString();
        }

        /// <summary>
        /// Retrieve a filter based on the given type.
        /// </summary>
        public static DisplayFilter GetFilter(DisplayFilterType type)
        {
            // Creates a new filter on every call, with nothing cached. NULL yields null, so
            // callers must handle a missing filter, and any type not listed throws.
            switch (type)
            {
                case DisplayFilterType.EVENT_TYPE:
                    return new EventTypeDisplayFilter(type);
                case DisplayFilterType.HEX:
                    return new HexDisplayFilter(type);
                case DisplayFilterType.STRING:
                    return new StringDisplayFilter(type);
                case DisplayFilterType.LSFO_ERROR:
                    return new LfsoErrorDisplayFilter(type);
                case DisplayFilterType.SID:
                    return new SidDisplayFilter(type);
                case DisplayFilterType.SECDESC:
                    return new SecurityDescriptorDisplayFilter(type);
                case DisplayFilterType.BIN:
                    return new BinDisplayFilter(type);
                case DisplayFilterType.SEC_MASK:
                    return new SecMaskDisplayFilter(type);
                case DisplayFilterType.NULL:
                    return null;
                case DisplayFilterType.PATH:
                    return new PathDisplayFilter(type);
                case DisplayFilterType.ANNOTATION_TYPE:
                    return new AnnotationTypeDisplayFilter(type);
                case DisplayFilterType.FIELD_TYPE:
                    return new FieldTypeDisplayFilter(type);
                case DisplayFilterType.UTC_TIME:
                    return new DateTimeDisplayFilter(type);
                case DisplayFilterType.DATE:
                    return new DateDisplayFilter(type);
                case DisplayFilterType.CUSTOM_DATA:
                    return new CustomDataDisplayFilter(type);
                case DisplayFilterType.AUTH_EVENT_SUBTYPE:
                    return new AuthenticationEventSubTypeFilter(type);
                case DisplayFilterType.PAGE_PART:
                    return new PagePartFilter(type);
                case DisplayFilterType.BIG_INT:
                    return new BigIntFilter(type);
                case DisplayFilterType.DIRECTION:
                    return new DirectionFilter(type);
                case DisplayFilterType.ACCESS_TYPE:
                    return new AccessTypeFilter(type);
                case DisplayFilterType.WATERMARK:
                    // Uses the parameterless constructor, which sets the WATERMARK type itself.
                    return new WatermarkFilter();
                default:
                    throw new Exception("Unhandled case");
            }
        }
    }

    public class WatermarkFilter : DisplayFilter
    {
        public WatermarkFilter() : base(DisplayFilterType.WATERMARK) { }

        public override object FormatForReport(OverallReportParams param, object data)
        {
            // Newlines become semicolons so a multi-line value stays on one line: "a\nb" becomes
            // "a;b". Non-string values, DBNull included, pass through unchanged.
            string sData = data as string;
            if( sData != null )
            {
                return sData.Replace('\n', ';');
            }
            else
            {
                return data;
            }
        }
    }

    public class DirectionFilter : DisplayFilter
    {
        public DirectionFilter(DisplayFilterType type) : base(type) { }

        /// <summary>
        /// Members take the values 0 to 3 in declaration order. The stored integer is cast straight
        /// to this enum, so the order must match the stored codes; for example, 2 shows
        /// RIGHT_TO_LEFT.
        /// </summary>
        private enum Dir
        {
            LEFT_TO_RIGHT,
            TOP_TO_BOTTOM,
            RIGHT_TO_LEFT,
            BOTTOM_TO_TOP,
        };

        public override object FormatForReport(OverallReportParams param, object data)
        {
            if (data is System.DBNull)
            {
                return "";
            }
            // Convert.ToInt32 throws for values it cannot convert. Integers outside 0 to 3 reach
            // the default branch and return the raw value.
            Dir val = (Dir)Convert.ToInt32(data);

            switch (val)
            {
                case Dir.BOTTOM_TO_TOP:
                    return LocalizeStrings.BOTTOM_TO_TOP;
                case Dir.LEFT_TO_RIGHT:
                    return LocalizeStrings.LEFT_TO_RIGHT;
                case Dir.RIGHT_TO_LEFT:
                    return LocalizeStrings.RIGHT_TO_LEFT;
                case Dir.TOP_TO_BOTTOM:
                    return LocalizeStrings.TOP_TO_BOTTOM;
                default:
                    return data;
            }
        }
    }

    public class AccessTypeFilter : DisplayFilter
    {
        public AccessTypeFilter(DisplayFilterType type) : base(type) { }

        /// <summary>
        /// Values 0, 1 and 2 map to none, allow and deny by declaration order; any other integer
        /// reaches the default branch and returns the raw value.
        /// </summary>
        private enum AccessType
        {
            ACCESS_NONE,
            ACCESS_ALLOW,
            ACCESS_DENY,
        };

        public override object FormatForReport(OverallReportParams param, object data)
        {
            if (data is System.DBNull)
            {
                return "";
            }
            AccessType val = (AccessType)Convert.ToInt32(data);

            switch (val)
            {
                case AccessType.ACCESS_ALLOW:
                    return LocalizeStrings.ACCESS_ALLOW;
                case AccessType.ACCESS_DENY:
                    return LocalizeStrings.ACCESS_DENY;
                case AccessType.ACCESS_NONE:
                    return LocalizeStrings.ACCESS_NONE;
                default:
                    return data;
            }
        }
    }

    public class DateDisplayFilter : DisplayFilter
    {
        public DateDisplayFilter(DisplayFilterType type) : base(type) {}

        /// <summary>
        /// Report and chart outputs keep the raw DateTime object; only CSV export converts it.
        /// </summary>
        public override object FormatForChart(OverallReportParams param, object data)
        {
            return data;
        }

        public override object FormatForReport(OverallReportParams param, object data)
        {
            return data;
        }

        public override string FormatForCSV(OverallReportParams param, object data)
        {
            if (data is System.DBNull)
            {
                return string.Empty;
            }
            // SpecifyKind labels the stored value as UTC without shifting it, and TimeZoneHelper
            // then moves it to the user's display zone. The cast throws if the cell is not a
            // DateTime.
            var dateTime = DateTime.SpecifyKind((DateTime)data, DateTimeKind.Utc);
            return TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, dateTime).ToString();
        }
    }

    /// <summary>
    /// Date/time filter that converts timestamps to the user's display time zone.
    /// </summary>
    public class DateTimeDisplayFilter : DisplayFilter
    {
        public DateTimeDisplayFilter(DisplayFilterType type) : base(type) {}

        /// <summary>
        /// Chart and report outputs get the raw value unchanged.
        /// </summary>
        public override object FormatForChart(OverallReportParams param, object data)
        {
            return data;
        }

        public override object FormatForReport(OverallReportParams param, object data)
        {
            return data;
        }

        public override string FormatForCSV(OverallReportParams param, object data)
        {
            if (data is System.DBNull)
            {
                return string.Empty;
            }
            // Follows the same steps as DateDisplayFilter.FormatForCSV: label as UTC, convert to
            // the display zone, then format with ToString.
            var dateTime = DateTime.SpecifyKind((DateTime)data, DateTimeKind.Utc);
            return TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, dateTime).ToString();
        }
    }

    public class EventTypeDisplayFilter : DisplayFilter
    {
        public EventTypeDisplayFilter(DisplayFilterType type) : base(type) { }

        /// <summary>
        /// The report shows the raw code as text, while CSV and chart output show the event name.
        /// </summary>
        public override object FormatForReport(OverallReportParams param, object data)
        {
            return data.ToString();
        }

        public override string FormatForCSV(OverallReportParams param, object data)
        {
            if (data is System.DBNull)
            {
                return "";
            }
            try
            {
                // Integers from 0 to 151 are looked up in the descriptor's EventManager; a match
                // gives its name, otherwise the enum's own ToString is used. Text that does not
                // parse, or a number outside that range, falls through to the raw text.
                int index = int.Parse(data.ToString());
                if (index >= 0 && index <= 151)
                {
                    EventType type = (EventType)index;
                    EventTypeInfo info = param.DataDescriptor.em.FindEventType(type);
                    if (info != null)
                    {
                        return info.name;
                    }
                    else
                    {
                        return type.ToString();
                    }
                }
            }
            catch (System.Exception)
            { // catch any parse error, fall through
            }
            return data.ToString();
        }

        public override object FormatForChart(OverallReportParams param, object data)
        {
            // Charts reuse the CSV text, so chart labels show event names.
            return FormatForCSV(param, data);
        }
    }

    public class StringDisplayFilter : DisplayFilter
    {
        public StringDisplayFilter(DisplayFilterType type) : base(type) { }

        public override object FormatForReport(OverallReportParams param, object data)
        {
            // Removes every NUL character: "ab\0\0" becomes "ab".
            return Regex.Replace(data.ToString(), @"\0", "");
        }
    }

    public class AnnotationTypeDisplayFilter : DisplayFilter
    {
        public AnnotationTypeDisplayFilter(DisplayFilterType type) : base(type) { }

        /// <summary>
        /// DBNull gives an empty string; any other value is converted to int and named by
        /// AnnotationTypeUtil. FormatForReport is not overridden, so the report page shows the raw
        /// value's text.
        /// </summary>
        public override object FormatForChart(OverallReportParams param, object data)
        {
            if (data is System.DBNull)
            {
                return "";
            }
            return AnnotationTypeUtil.AnnotationTypeToString(Convert.ToInt32(data));
        }

        public override string FormatForCSV(OverallReportParams param, object data)
        {
            return (string)FormatForChart(param, data);
        }
    }

    public class FieldTypeDisplayFilter : DisplayFilter
    {
        public FieldTypeDisplayFilter(DisplayFilterType type) : base(type) { }

        public override object FormatForChart(OverallReportParams param, object data)
        {
            if (data is System.DBNull)
            {
                return "";
            }
            // Only the first character of the value's text is used, cast to a PropType code. Empty
            // text throws IndexOutOfRangeException.
            return FieldTypeUtil.FieldTypeToString((FieldTypeUtil.PropType)data.ToString()[0]);
        }

        public override string FormatForCSV(OverallReportParams param, object data)
        {
            return (string)FormatForChart(param, data);
        }
    }

    public class LfsoErrorDisplayFilter : DisplayFilter
    {
        public LfsoErrorDisplayFilter(DisplayFilterType type) : base(type) { }

        public override object FormatForReport(OverallReportParams param, object data)
        {
            if (!(data is System.DBNull))
            {
                try
                {
                    // int.Parse limits input to the int range, so larger numbers or non-numeric
                    // text land in the catch and give an empty string. The mask keeps the low 16
                    // bits: 65539 becomes 3, and -2147024891 (0x80070005) becomes 5.
                    long lfsoValue = int.Parse(data.ToString());
                    return (lfsoValue & 0x0000ffff).ToString();
                }
                catch (System.Exception)
                { // catch any parse error, fall through
                }
            }
            return "";
        }
    }

    public class SidDisplayFilter : DisplayFilter
    {
        public SidDisplayFilter(DisplayFilterType type) : base(type) { }

        public override object FormatForReport(OverallReportParams param, object data)
        {
            if (!(data is System.DBNull))
            {
                try
                {
                    // The cell must be a byte[] holding a binary SID. It is copied to unmanaged
                    // memory because ConvertSidToStringSid takes a pointer, and the finally block
                    // frees that memory whether or not the conversion succeeds. Any failure,
                    // including a value that is not a byte[], yields an empty string.
                    byte[] byteSid = (byte[])data;
                    string sidString = string.Empty;

                    IntPtr pSid = Marshal.AllocHGlobal(byteSid.Length);
                    try
                    {
                        Marshal.Copy(byteSid, 0, pSid, byteSid.Length);
                        if (ConvertSidToStringSid(pSid, ref sidString))
                        {
                            return sidString;
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(pSid);
                    }
                }
                catch (System.Exception)
                { // catch any conversion error, fall through.
                }
            }
            return "";
        }

        /// <summary>
        /// Win32 call that writes the SID's text form into pStringSid and returns false on failure.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool ConvertSidToStringSid(
            IntPtr sid,
            [In, Out, MarshalAs(UnmanagedType.LPTStr)] ref string pStringSid);
    }
}
