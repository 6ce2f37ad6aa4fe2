/*
 * Display filters for numeric and binary audit columns, each overriding some DisplayFilter
 * formatting methods for the report grid, CSV export and charts. Several route chart and report
 * output through FormatForCSV so those views show the same text. Sub-type codes of some
 * authentication events are mapped to localized names when the event type is known. Binary values
 * are shown only as their byte count.
 */
using System;

namespace WebAuditReport
{
	public class AuthenticationEventSubTypeFilter : DisplayFilter
	{
		public AuthenticationEventSubTypeFilter(DisplayFilterType type)
			: base(type)
		{
		}

		public override object FormatForChart(OverallReportParams param, object data)
		{
			return FormatForCSV(param, data);
		}

		public override String FormatForCSV(OverallReportParams param, object data)
		{
			return data.ToString();
		}

		/// <summary>
		/// Falls back to the plain value when the event type is missing or unparsable, the sub-type
		/// is not an integer, or no name exists for the pair. For example, an eventValue naming
		/// AUDITEVT_WINDOWS_AUTHENTICATION with data 2 gives the localized revoke-grant text.
		/// </summary>
		public String FormatForCSVForAuthSubType(OverallReportParams param, object data, String eventValue)
		{
			// DBNull converts to an empty string, which the empty check below turns into an empty
			// result when no event value is given.
			String strVal = data.ToString();
			if (String.IsNullOrEmpty(eventValue))
			{
                if (String.IsNullOrEmpty(strVal))
                {
                    return "";
                }
				return FormatForCSV(param, data);
			}
			EventType eventEnum;
			Int32 subType;
			try
			{
				// Enum.Parse accepts either the member name or its numeric value as text.
				eventEnum = (EventType)Enum.Parse(typeof(EventType), eventValue);
				subType = Int32.Parse(strVal);
			}
			catch (System.Exception)
			{
				return FormatForCSV(param, data);
			}

			String s = GetAuditSubTypeDisplayString(subType, eventEnum);
			if (!string.IsNullOrEmpty(s))
			{
				return s;
			}
			return FormatForCSV(param, data);
		}

		public override object FormatForReport(OverallReportParams param, object data)
		{
			return FormatForCSV(param, data);
		}

		/// <summary>
		/// Returns String.Empty for event types other than the three listed and for codes not
		/// listed under them; callers treat that as no name.
		/// </summary>
		public static String GetAuditSubTypeDisplayString(Int32 value, EventType et)
		{
			switch (et)
			{
				case EventType.AUDITEVT_CHANGE_GROUP_MEMBERSHIP:
					switch (value)
					{
						case 0:
							return Resources.LocalizeStrings.AUDITEVT_CHANGE_GROUP_MEMBERSHIP_JOIN_GRP;
						case 1:
							return Resources.LocalizeStrings.AUDITEVT_CHANGE_GROUP_MEMBERSHIP_LEAVE_GRP;
					}
					break;
				case EventType.AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC:
					switch (value)
					{
						case 4:
							return Resources.LocalizeStrings.AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC_ASSC_WIN_ACCT;
						case 5:
							return Resources.LocalizeStrings.AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC_DIS_WIN_ACCT;
					}
					break;
				case EventType.AUDITEVT_WINDOWS_AUTHENTICATION:
					switch (value)
					{
						case 0:
							return Resources.LocalizeStrings.AUDITEVT_WINDOWS_AUTHENTICATION_GRANT;
						case 1:
							return Resources.LocalizeStrings.AUDITEVT_WINDOWS_AUTHENTICATION_DENY;
						case 2:
							return Resources.LocalizeStrings.AUDITEVT_WINDOWS_AUTHENTICATION_REVOKE_GRANT;
						case 3:
							return Resources.LocalizeStrings.AUDITEVT_WINDOWS_AUTHENTICATION_REVOKE_DENY;
					}
					break;
				default:
					return String.Empty;
			}
			return String.Empty;
		}
	}

    public class PagePartFilter : DisplayFilter
    {
        public PagePartFilter(DisplayFilterType type)
            : base(type)
        {
        }

		public override object FormatForChart(OverallReportParams param, object data)
		{
			return FormatForCSV(param, data);
		}

        public override String FormatForCSV(OverallReportParams param, object data)
        {
            if (data is DBNull)
            {
                return "";
            }
            // DBNull is handled before the conversion, since Convert.ToInt32 throws on DBNull.
            return PagePartUtil.PagePartToString(Convert.ToInt32(data));
        }

        public override object FormatForReport(OverallReportParams param, object data)
        {
            // The report shows the raw value, not the converted page-part text used for CSV and
            // charts.
            return data.ToString();
        }
    }

    public class BigIntFilter : DisplayFilter
    {
        public BigIntFilter(DisplayFilterType type)
            : base(type)
        {
        }

		public override object FormatForChart(OverallReportParams param, object data)
		{
			return FormatForCSV(param, data);
		}

        public override String FormatForCSV(OverallReportParams param, object data)
        {
            if (data is DBNull)
            {
                return "";
            }
            return data.ToString();
        }

        /// <summary>
        /// The report uses ToString directly, which is also empty for DBNull.
        /// </summary>
        public override object FormatForReport(OverallReportParams param, object data)
        {
            return data.ToString();
        }
    }
    public class SecMaskDisplayFilter : DisplayFilter
    {
        public SecMaskDisplayFilter(DisplayFilterType type)
            : base(type)
        {
        }

        #region DisplayFilter

        public override object FormatForReport(OverallReportParams param, object data)
        {
            if (!(data is DBNull))
            {
                try
                {
                    // Round-trips through Int32 so the report shows the plain number, for example
                    // 007 as 7. Anything that does not parse as Int32 shows as empty.
                    Int32 mask = Int32.Parse(data.ToString());
                    return mask.ToString();
                }
                catch (System.Exception)
                {
                }
            }
            return "";
        }
        #endregion
    }

    public class BinDisplayFilter : DisplayFilter
    {
        public BinDisplayFilter(DisplayFilterType type)
            : base(type)
        {
        }

        #region DisplayFilter

        public override object FormatForReport(OverallReportParams param, object data)
        {
            if (!(data is DBNull))
            {
                try
                {
                    // Only the byte count is shown, never the content; a value that is not a byte
                    // array fails the cast and yields an empty string.
                    Byte[] buf = (Byte[])data;
                    return String.Format("({0}: {1} {2})",
                                        Resources.LocalizeStrings.DISPLAYFILTER_BINARY,
                                        buf.Length,
                                        Resources.LocalizeStrings.DISPLAYFILTER_BYTES);
                }
                catch (System.Exception)
                {
                }
            }
            return "";
        }

        public override String FormatForCSV(OverallReportParams param, object data)
        {
            try
            {
                // There is no DBNull check here; the cast fails for DBNull and the catch returns
                // an empty string. A 16-byte value gives the length label followed by 16B inside
                // braces.
                Byte[] buf = (Byte[])data;
                return "{" + Resources.LocalizeStrings.DISPLAYFILTER_BINARYLENGTH + ": " + buf.Length.ToString() + "B}";
            }
            catch (System.Exception)
            {
            }
            return "";
        }
        #endregion
    }
}
