/*
 * Builds the label and dataset lists for a chart from an aggregate query run through the remoting
 * client. RenderChart resolves the x-axis field and the optional series field. It then hands off
 * to SetTimeSeries when the x axis is a DATETIME field, or to SetSeries otherwise. Both paths
 * query rows, convert them to Datum lists, feed them to a DataSplitter, and copy its axis values
 * and series into the result through AddDataToChart. The chart style travels by ref, so either
 * path can downgrade Line to Rectangle before RenderChart stores it, and long date axes are then
 * thinned by blanking labels.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AuditRemoting;
using WebAuditReport.ChartControl;


namespace WebAuditReport
{
    public class ChartJsRenderer
    {
        internal ChartDataStructure RenderChart(string colName, string seriesCol, DateTimeUnit unit, ChartControl.ChartStyle style, OverallReportParams param)
        {
            // A series column equal to the x-axis column is treated as no series, so only the
            // x-axis field is looked up and queried.
            if (seriesCol == colName)
            {
                seriesCol = "";
            }
            DataField xAxisDataField = param.DataDescriptor.dfm.FindFromID(colName);
            if (xAxisDataField == null)
            {
                throw new Exception("Can't find column " + colName);
            }
            DataField seriesDataField = null;
            if (!string.IsNullOrEmpty(seriesCol))
            {
                seriesDataField = param.DataDescriptor.dfm.FindFromID(seriesCol);
                if (seriesDataField == null)
                {
                    throw new Exception("Can't find column " + seriesCol);
                }
            }
            var ret = new ChartDataStructure();

            bool hasResults;
            // Both paths set hasResults from the raw query row count, before any splitting or
            // bucketing.
            if (IsTime(xAxisDataField.type)) SetTimeSeries(ret, xAxisDataField, seriesDataField, unit, out hasResults, ref style, param);
            else SetSeries(ret, xAxisDataField, seriesDataField, out hasResults, ref style, param);
            
            ret.style = style;
            // An empty query gives null rather than an empty structure, so callers must check for
            // null.
            if (!hasResults)
            {
                return null;
            }
            if (IsTime(xAxisDataField.type) && ret.labels.Count > 12)
            {
                // Keeps every ratio-th date label and blanks the rest; the data values are left
                // intact. For example, 30 labels give ratio 1 + 30 / 12 = 3, so indices 0, 3, 6
                // ... 27 keep their text (10 labels) and the others become empty strings.
                int ratio = 1 + ret.labels.Count / 12;
                if (m_ltr)
                {
                    
                    for (int i = 0; i < ret.labels.Count; ++i) if (i % ratio != 0) ret.labels[i] = "";
                }
                else
                {
                    for (int i = ret.labels.Count - 1; i >= 0; --i) if (i % ratio != 0) ret.labels[i] = "";
                }
            }
            return ret;
        }

        /// <summary>
        /// Chooses the direction of the label-thinning loop in RenderChart; it starts as true.
        /// </summary>
        private bool m_ltr = true;

        private static bool IsTime(DataFieldType type)
        {
            return type == DataFieldType.DATETIME;
        }

        private void SetSeries(ChartDataStructure chartResults, DataField xAxisCol, DataField seriesCol, out bool hasResults, ref ChartStyle style, OverallReportParams param)
        {
            List<Datum> data;
            bool ora = RemotingInterface.DatabaseIsOracle;
            // The auth_type axis is queried against a synthesized NUMERIC event_type series field.
            // ConvertAuthenticationEventSubtype then folds each row's x value and series value
            // into one label, so the resulting data carries no series.
            if (xAxisCol.FieldID == "auth_type")
            {
                var seriesDataField = new DataField(DataFieldType.NUMERIC, "event_type", "", false, false, false, 0, DisplayFilterType.NULL, "", false);

                // show concatenation of value and subtype on graph
                data = ConvertAuthenticationEventSubtype(QueryData(xAxisCol, seriesDataField, ora, param), param);
            }
            else
            {
                data = QueryData(xAxisCol, seriesCol, ora, param);
            }
            hasResults = data.Count > 0;
            DataSplitter ret = new DataSplitter(data, xAxisCol, seriesCol, param);
            // Line style needs the splitter's SeriesValueCount to be at least 2; otherwise it
            // falls back to Rectangle, and the change reaches RenderChart through the ref
            // parameter.
            if (style == ChartStyle.Line && ret.SeriesValueCount < 2) style = ChartStyle.Rectangle;
            AddDataToChart(chartResults, ret);
        }

        // when splitting data into columns to fill the data series, some columns won't have data in some rows.
        // We have here functions to query the defaults to fill in those missing values.
        private static string GetDefaultSqlLiteral(DataField field, bool isOracle)
        {
            // NUMERIC and BOOLEAN fields default to 0. Every other type, including the listed
            // DATETIME, BINFLAGS and TRUSTEE, falls to a quoted string literal, which gets the N
            // national-character prefix on Oracle.
            switch (field.type)
            {
                case DataFieldType.NUMERIC:
                case DataFieldType.BOOLEAN:
                    return "0";
                case DataFieldType.DATETIME:
                case DataFieldType.BINFLAGS:
                case DataFieldType.TRUSTEE:
                default:
                    return isOracle ? "N''" : "''";
            }
        }

        private List<Datum> QueryData(string xAxisCol, DataField seriesCol, bool isOracle, OverallReportParams param)
        {
            // This overload sends a raw SQL expression as the x axis, so only the series column
            // gets a default literal; a null series sends a null field and an empty default.
            List<RemotableDatum> data = AuditRemoting.Client.GetChartControlObject().QueryData(param.getRemotableOverallReportParams(), xAxisCol, seriesCol == null ? null : seriesCol.getRemotableDataField(), seriesCol == null ? "" : GetDefaultSqlLiteral(seriesCol, isOracle));
            // When the x axis is prop_data, RemotableDatumListToDatumList turns each row into one
            // Datum per parsed value.
            bool split = xAxisCol == "prop_data";
            return RemotableDatumListToDatumList(data, split);
        }

        private List<Datum> QueryData(DataField xAxisCol, DataField seriesCol, bool isOracle, OverallReportParams param)
        {
            // Unlike the string overload, this one supplies a default literal for the x-axis field
            // as well as for the series field.
            List<RemotableDatum> data = AuditRemoting.Client.GetChartControlObject().QueryData(param.getRemotableOverallReportParams(), xAxisCol == null ? null : xAxisCol.getRemotableDataField(), seriesCol == null ? null : seriesCol.getRemotableDataField(), xAxisCol == null ? "" : GetDefaultSqlLiteral(xAxisCol, isOracle), seriesCol == null ? "" : GetDefaultSqlLiteral(seriesCol, isOracle));
            // Requires a non-null xAxisCol, because FieldID is read here without a check.
            bool split = xAxisCol.FieldID == "prop_data";
            return RemotableDatumListToDatumList(data, split);
        }

        private List<Datum> ConvertAuthenticationEventSubtype(List<Datum> data, OverallReportParams param)
        {
            List<Datum> ret = new List<Datum>();
            AuthenticationEventSubTypeFilter authfilter = new AuthenticationEventSubTypeFilter(DisplayFilterType.AUTH_EVENT_SUBTYPE);
            foreach (Datum oldDatum in data)
            {
                // A row with a series is relabelled: FormatForCSVForAuthSubType combines its x
                // value with the series (event_type) value, and the new Datum carries no series. A
                // row without a series keeps just its x value and value.
                if (oldDatum.Series != null)
                {
                    String xValue = oldDatum.Series.Value.ToString();
                    ret.Add(new Datum(authfilter.FormatForCSVForAuthSubType(param, oldDatum.XAxis.ToString(), xValue), oldDatum.Value));
                }
                else
                {
                    ret.Add(new Datum(oldDatum.XAxis, oldDatum.Value));
                }
            }
            return ret;
        }


        private void SetTimeSeries(ChartDataStructure chartResults, DataField xAxisCol, DataField seriesCol, DateTimeUnit dateTimeUnit, out bool hasResults, ref ChartStyle style, OverallReportParams param)
        {


            
            String dateAxis = "";
            // Builds an SQL expression that shifts the stored time by the browser offset and
            // truncates it to the hour or the day, so rows group into local-time buckets. The
            // offset is in hours and becomes whole minutes: 5.5 gives 330, and -8 gives -480.
            if (dateTimeUnit == DateTimeUnit.Hour)
            {
                if (RemotingInterface.DatabaseIsSQL)
                {
                    // SQL Server: style 102 renders the shifted date as yyyy.mm.dd text. The hour
                    // from DATEPART and ':00' are appended, and the text is parsed back to
                    // datetime, so minutes and seconds are dropped.
                    dateAxis = String.Format(@"convert(datetime, convert(nvarchar, DATEADD(mi, {1}, {0}), 102)
                        + ' ' + convert(nvarchar, DATEPART(hh, DATEADD(mi, {1}, {0})))
                        + ':00')", xAxisCol.FieldID, (int)(60.0 * param.TimezoneSettings.BrowserTimezoneOffset));
                }
                else
                {
                    // Oracle: the shifted timestamp is printed down to the hour, ':00:00' is
                    // appended, and to_timestamp parses it back, so minutes and seconds become
                    // zero.
                    dateAxis = String.Format(@"to_timestamp(to_nchar({0} + NUMTODSINTERVAL({1}, 'MINUTE'), 'DD-MON-YYYY HH24') || ':00:00', 'DD-MON-YYYY HH24:MI:SS')",
                    xAxisCol.FieldID, (int)(60.0 * param.TimezoneSettings.BrowserTimezoneOffset));
                }
            }
            else
            {
                if (RemotingInterface.DatabaseIsSQL)
                {
                    // Style 102 keeps only the date part, so the converted value falls at midnight
                    // of the local day.
                    dateAxis = String.Format(@"convert(datetime, convert(nvarchar, DATEADD(mi, {1}, {0}), 102))",
                        xAxisCol.FieldID, (int)(60.0 * param.TimezoneSettings.BrowserTimezoneOffset));
                }
                else
                {
                    // The DD-MON-YYYY round trip drops the time of day.
                    dateAxis = String.Format(@"to_timestamp(to_nchar({0} + NUMTODSINTERVAL({1}, 'MINUTE'), 'DD-MON-YYYY'), 'DD-MON-YYYY')",
                            xAxisCol.FieldID, (int)(60.0 * param.TimezoneSettings.BrowserTimezoneOffset));
                }
            }


            // The SQL expression text itself is sent as the x axis, which selects the string
            // overload of QueryData.
            List<Datum> data = QueryData(dateAxis, seriesCol, RemotingInterface.DatabaseIsOracle, param);
            hasResults = data.Count > 0;
            // This splitter is built without param, unlike the one in SetSeries. XAxisIsDate is
            // set before MergeBuckets groups the dated rows by dateTimeUnit.
            var splitter = new DataSplitter(data, xAxisCol, seriesCol);
            splitter.XAxisIsDate = true;

            splitter.MergeBuckets(dateTimeUnit);
            if (style == ChartStyle.Line && splitter.SeriesValueCount < 2) style = ChartStyle.Rectangle;
            AddDataToChart(chartResults, splitter);
        }

        private void AddDataToChart(ChartDataStructure chartResults, DataSplitter splitter)
        {
            // Labels follow the splitter's axis order, and each dataset gets its series values
            // from the same splitter. This relies on labels[i] and data[i] of every dataset
            // referring to the same x value.
            chartResults.labels.AddRange(splitter.GetAxisValues().Select(val => val.ToString()));
            for (int i = 0; i < splitter.SeriesCount; ++i)
            {
                var ds = new DataSet();
                ds.label = splitter.GetSeriesName(i);
                ds.data.AddRange(splitter.GetSeriesValues(i).Cast<Object>());
                chartResults.datasets.Add(ds);
            }
        }

        /// <summary>
        /// Expands one remote row into Datum objects through the callback. With split, the x value
        /// is turned into text, and each value parsed from it yields its own Datum carrying the
        /// row's series and value. Without split, the row maps one to one. Concatenating with ""
        /// turns a null XAxis into empty text.
        /// </summary>
        private void RemotableDatumToDatum(RemotableDatum rd, bool split, Action<Datum> callback)
        {
            if (rd.Series == null)
            {
                if (split)
                {
                    SplitVals("" + rd.XAxis, val => callback(new Datum(val, rd.Value)));
                }
                else
                {
                    callback(new Datum(rd.XAxis, rd.Value));
                }
            }
            else
            {
                if (split)
                {
                    SplitVals("" + rd.XAxis, val => callback(new Datum(val, rd.Series, rd.Value)));
                }
                else
                {
                    callback(new Datum(rd.XAxis, rd.Series, rd.Value));
                }
            }
        }

        private List<Datum> RemotableDatumListToDatumList(List<RemotableDatum> rdl, bool split)
        {
            var ret = new List<Datum>();
            // A null list from the remote call yields an empty list, which the callers count as no
            // results.
            if (rdl != null)
            {
                foreach (RemotableDatum rd in rdl)
                {
                    this.RemotableDatumToDatum(rd, split, (Datum d) => ret.Add(d));
                }
            }
            return ret;
        }

        private static void SplitVals(string val, Action<string> callback)
        {
            // Passes each string produced by PropDataParser.Parse to the callback, in order.
            foreach (string s in PropDataParser.Parse(val))
            {
                callback.Invoke(s);
            }
        }
    }
}
