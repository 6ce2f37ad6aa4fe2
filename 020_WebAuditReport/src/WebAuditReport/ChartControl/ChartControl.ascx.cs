/*
 * Drives a user control that lets the user pick an x-axis column, an optional series column, a
 * date unit and a chart style, then fetches counts for that choice through the remoting client. On
 * each load LoadColumns refills both column lists, and on the first request RenderChart is
 * replayed from saved chart preferences. RenderChart resolves the column IDs and sends date
 * columns to SetTimeSeries and all others to SetSeries. Both fetch rows through a QueryData
 * overload and group them in a DataSplitter. Report settings come from the hosting page through
 * the param property.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Web.UI;
using System.Web.UI.WebControls;

using ComponentArt.Web.UI;
using AuditRemoting;

namespace WebAuditReport.ChartControl {
    public partial class ChartControl : UserControl {

        /// <summary>
        /// Starts at 10 and only grows: each QueryData call raises it to the longest x-axis label
        /// returned, so labels of 7 and 14 characters leave it at 14.
        /// </summary>
        int XAsixTitleMaxLength = 10; //Max length for a rotate line label.. 10 looks good in the stripchart.
        int XAsixTitlePadding = 2;

        #region Initialization
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // Readjust columns,  in case param has changed
            LoadColumns();

            // Preferences are pushed into the selectors and replayed only on the first request,
            // not on postbacks.
            if (param.HasChartPreferences && !IsPostBack) {
                // Setup controls
                XAxisSelect.SelectedValue = param.ChartXAxisSelection;
                SeriesSelector.SelectedValue = param.ChartSeriesSelection;
                DateTimeUnitSelector.SelectedIndex = param.ChartTimeUnitSelection;
                StyleSelect.SelectedIndex = param.ChartStyleSelection;

                // Built in the order RenderChart reads it: x column ID, series column ID, time
                // unit index, style index.
                var args = new string[] {
                    param.ChartXAxisSelection,
                    param.ChartSeriesSelection,
                    param.ChartTimeUnitSelection.ToString(),
                    param.ChartStyleSelection.ToString()
                };

                RenderChart(args);
            }
        }

        public bool ShowControls {
            get {
                return ControlPane.Visible;
            }
            set {
                ControlPane.Visible = value;
            }
        }

        /// <summary>
        /// Rebuilds both drop-down lists while keeping the current selections where they still
        /// exist. The series list starts with a prompt whose value is empty, which RenderChart
        /// treats as no series. Date columns go only into the x-axis list, so a date can never be
        /// chosen as the series.
        /// </summary>
        private void LoadColumns() {
            // Read before Clear, which would otherwise lose them.
            var xAxisOldValue = XAxisSelect.SelectedValue;
            var seriesOldValues = SeriesSelector.SelectedValue;

            // Setup controls
            XAxisSelect.Items.Clear();
            SeriesSelector.Items.Clear();

            SeriesSelector.Items.Add(new ListItem(Resources.LocalizeStrings.SELECT_PROMPT, ""));

            // Load columns
            List<DataField> columns = param.options.GetAllAvailableColumns();
            // Sort the columns by name
            columns.Sort((df1, df2) => string.Compare(df1.Name, df2.Name, /*ignoreCase=*/true));
            foreach (var field in columns) {
                if (!IsAllowedAxisValue(field.type)) // Skip "other" type
                    continue;

                if (field.FieldID == "operation_id") //Skip Operation ID
                    continue;

                DataFieldType type = field.type;
                string id = field.FieldID;
                string name = field.Name;

                XAxisSelect.Items.Add(new ListItem(name, id));
                if (!IsTime(type))
                    SeriesSelector.Items.Add(new ListItem(name, id));
            }

            // Restore the old values
            try {
                // SelectedValue throws ArgumentOutOfRangeException for a value no longer in the
                // list; catching it lets a vanished column simply drop the old selection.
                XAxisSelect.SelectedValue = xAxisOldValue;
            }
            catch (ArgumentOutOfRangeException) { }
            try {
                SeriesSelector.SelectedValue = seriesOldValues;
            }
            catch (ArgumentOutOfRangeException) { }
        }

        static bool IsTime(DataFieldType type) {
            return type == DataFieldType.DATETIME;
        }

        /// <summary>
        /// Any type not listed here is left out of both lists.
        /// </summary>
        static bool IsAllowedAxisValue(DataFieldType type) {
            switch (type) {
            case DataFieldType.NUMERIC:
            case DataFieldType.DATETIME:
            case DataFieldType.STRING:
            case DataFieldType.TRUSTEE:
            case DataFieldType.BOOLEAN:
                return true;
            default:
                return false;
            }
        }
        #endregion

        /// <summary>
        /// The setter treats only "ltr", in any case, as left-to-right, so "LTR" gives ltr while
        /// "auto" or null give rtl.
        /// </summary>
        bool m_ltr = true;
        public string dir {
            get {
                return m_ltr ? "ltr" : "rtl";
            }
            set {
                m_ltr = string.Equals(value, "ltr", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Returns false when the query produced no rows, and throws when a column ID is unknown.
        /// args[2] and args[3] are parsed as integers and cast to DateTimeUnit and ChartStyle, so a
        /// non-numeric value throws.
        /// </summary>
        internal bool RenderChart(string[] args) {
            var xAxisCol = args[0];
            var seriesData = args[1];
            // Charting a column against itself becomes a single-series chart.
            if (seriesData == xAxisCol)
                seriesData = "";
            var timeUnit = (DateTimeUnit)Convert.ToInt32(args[2]);
            var style = (ChartStyle)int.Parse(args[3]);

            DataField xAxisField;
            xAxisField = param.DataDescriptor.dfm.FindFromID(xAxisCol);
            if (xAxisField == null)
                throw new Exception("Can't find column " + xAxisCol);

            DataField seriesField = null;
            if (!string.IsNullOrEmpty(seriesData)) {
                seriesField = param.DataDescriptor.dfm.FindFromID(seriesData);
                if (seriesField == null)
                    throw new Exception("Can't find column " + seriesData);
            }

            bool hasResults;
            // style is passed by ref because either path may turn Line into Rectangle.
            bool isTimeSeries = IsTime(xAxisField.type);
            if (isTimeSeries)
                SetTimeSeries(xAxisField, seriesField, timeUnit, out hasResults, ref style);
            else
                SetSeries(xAxisField, seriesField, out hasResults, ref style);

            if (!hasResults) {
                // Hide the chart, display "no results" instead.
                return false;
            }

            SetChartStyle(style);
            SetChartMargins();
            HideZeroes();
            return true;
        }

        void HideZeroes() {
        }

        void SetChartMargins() {
        }

        void ChartRefreshCallback_Callback(object sender, CallBackEventArgs e) {
        }

        void SetChartStyle(ChartStyle style) {
        }

        /// <summary>
        /// Casts the page to AuditPage, so on any other page type this throws InvalidCastException.
        /// </summary>
        private OverallReportParams param {
            get {
                return ((AuditPage)Page).param;
            }
        }

        /// <summary>
        /// Fetches counts per x value, and per series value when one is chosen, into a
        /// DataSplitter. A Line style with fewer than two x buckets is switched to Rectangle
        /// through the ref parameter.
        /// </summary>
        private void SetSeries(DataField xAxisCol, DataField seriesCol, out bool hasResults, ref ChartStyle style) {
            List<Datum> data;
            bool isOracle = RemotingInterface.DatabaseIsOracle;
            // For auth_type the chosen series column is ignored: rows are grouped by event_type,
            // and ConvertAuthenticationEventSubtype folds each x value and its event type into one
            // label.
            if (xAxisCol.FieldID == "auth_type") {
                var eventTypeDataField = new DataField(DataFieldType.NUMERIC/*event_type field type*/, "event_type", "", false, false, false, 0, DisplayFilterType.NULL, "", false);
                data = ConvertAuthenticationEventSubtype(QueryData(xAxisCol, eventTypeDataField, isOracle), param);
            }
            else {
                data = QueryData(xAxisCol, seriesCol, isOracle);
            }
            hasResults = data.Count > 0;

            var splitter = new DataSplitter(data, xAxisCol, seriesCol, param);
            if (style == ChartStyle.Line && splitter.SeriesValueCount < 2)
                style = ChartStyle.Rectangle;
            AddDataToChart(splitter);
            AdjustChartWidth(splitter, style);
        }
        /// <summary>
        /// Every output row is built with the two-argument Datum constructor, so the result has
        /// only the event-count series; the label is formatted from the original x value and the
        /// row's event_type.
        /// </summary>
        private List<Datum> ConvertAuthenticationEventSubtype(List<Datum> data, OverallReportParams param) {
            List<Datum> result = new List<Datum>();
            var subTypeFilter = new AuthenticationEventSubTypeFilter(DisplayFilterType.AUTH_EVENT_SUBTYPE);
            foreach (Datum datum in data) {
                if (datum.Series != null) {
                    var eventType = (datum.Series.Value).ToString();//The series variable, from the sql query, is the event_type
                    result.Add(new Datum(subTypeFilter.FormatForCSVForAuthSubType(param, datum.XAxis.ToString(), eventType), datum.Value));
                }
                else
                    result.Add(new Datum(datum.XAxis, datum.Value));
            }
            return result;
        }

        /// <summary>
        /// Builds a SQL expression that shifts the date column by the browser time-zone offset in
        /// minutes, then truncates it to the hour for Hour and to the day for every other unit;
        /// weeks, months and years are formed later by MergeBuckets. The offset is hours times 60
        /// cast to int, so 5.5 gives 330 and -3 gives -180.
        /// </summary>
        private void SetTimeSeries(DataField xAxisCol, DataField seriesCol, DateTimeUnit dateTimeUnit, out bool hasResults, ref ChartStyle style) {
            string xAxisLiteralCol;
            if (dateTimeUnit == DateTimeUnit.Hour) {

                if (RemotingInterface.DatabaseIsSQL) {
                    // Style 102 renders the shifted value as a date-only string; the DATEPART hour
                    // and ':00' are appended, and converting back to datetime drops minutes and
                    // seconds.
                    xAxisLiteralCol = string.Format(@"convert(datetime, convert(nvarchar, DATEADD(mi, {1}, {0}), 102)
                        + ' ' + convert(nvarchar, DATEPART(hh, DATEADD(mi, {1}, {0})))
                        + ':00')", xAxisCol.FieldID, (int)(60 * param.TimezoneSettings.BrowserTimezoneOffset));
                }
                else {
                    //Convert to String with new datae, then to date again
                    xAxisLiteralCol = string.Format("to_timestamp(to_nchar({0} + NUMTODSINTERVAL({1}, 'MINUTE'), 'DD-MON-YYYY HH24') || ':00:00', 'DD-MON-YYYY HH24:MI:SS')",
                       xAxisCol.FieldID, (int)(60 * param.TimezoneSettings.BrowserTimezoneOffset));
                }
            }
            else {
                //remove hours, minutes and seconds
                if (RemotingInterface.DatabaseIsSQL) {
                    xAxisLiteralCol = string.Format(@"convert(datetime, convert(nvarchar, DATEADD(mi, {1}, {0}), 102))", xAxisCol.FieldID, (int)(60 * param.TimezoneSettings.BrowserTimezoneOffset));
                }
                else {
                    // Add the minute offset, then convert to string with default date format, then convert back to date import (truncates date and time)
                    xAxisLiteralCol = string.Format("to_timestamp(to_nchar({0} + NUMTODSINTERVAL({1}, 'MINUTE'), 'DD-MON-YYYY'), 'DD-MON-YYYY')",
                        xAxisCol.FieldID, (int)(60 * param.TimezoneSettings.BrowserTimezoneOffset));
                }
            }

            List<Datum> data = QueryData(xAxisLiteralCol, seriesCol, RemotingInterface.DatabaseIsOracle);
            hasResults = data.Count > 0;

            var splitter = new DataSplitter(data, xAxisCol, seriesCol);
            splitter.XAxisIsDate = true;
            splitter.MergeBuckets(dateTimeUnit); // Merge 'em by date, not date/time

            if (style == ChartStyle.Line && splitter.SeriesValueCount < 2)
                style = ChartStyle.Rectangle;
            AddDataToChart(splitter);
            AdjustChartWidth(splitter, style);
        }

        void AddDataToChart(DataSplitter splitter) {
        }

        void AdjustChartWidth(DataSplitter splitter, ChartStyle style) {
            var xLabelCount = splitter.SeriesValueCount;
            if (style == ChartStyle.Rectangle)
                xLabelCount *= splitter.SeriesCount;
        }

        /// <summary>
        /// Numeric and boolean columns default to 0; all others get an empty string literal, N'' on
        /// Oracle.
        /// </summary>
        private static string GetDefaultSqlLiteral(DataField field, bool isOracle) {
            switch (field.type) {
            case DataFieldType.NUMERIC:
            case DataFieldType.BOOLEAN:
                //If we have an empty series, default value is 0 (totals)
                return "0";
            default:
                // Return empty string literal
                return isOracle ? "N''" : "''";
            }
        }

        /// <summary>
        /// Used for date axes, where the x axis is a SQL expression rather than a column, so only
        /// the series gets a default literal.
        /// </summary>
        private List<Datum> QueryData(string xAxisCol, DataField seriesCol, bool isOracle) {

            List<RemotableDatum> rdl = Client.GetChartControlObject().QueryData(
                param.getRemotableOverallReportParams(),
                xAxisCol,
                (seriesCol == null) ? null : seriesCol.getRemotableDataField(),
                (seriesCol == null) ? "" : GetDefaultSqlLiteral(seriesCol, isOracle)
            );

            bool split = (xAxisCol == "prop_data");
            List<Datum> result = RemotableDatumListToDatumList(rdl, split);

            for (int i = 0; i < result.Count; i++) {
                XAsixTitleMaxLength = Math.Max(XAsixTitleMaxLength, result[i].XAxis.ToString().Length);
            }

            return result;
        }
        private List<Datum> QueryData(DataField xAxisCol, DataField seriesCol, bool isOracle) {
            var rdl = Client.GetChartControlObject().QueryData(
                param.getRemotableOverallReportParams(),
                (xAxisCol == null) ? null : xAxisCol.getRemotableDataField(),
                (seriesCol == null) ? null : seriesCol.getRemotableDataField(),
                (xAxisCol == null) ? "" : GetDefaultSqlLiteral(xAxisCol, isOracle),
                (seriesCol == null) ? "" : GetDefaultSqlLiteral(seriesCol, isOracle)
            );

            // prop_data values hold several length-prefixed strings, so each row becomes one Datum
            // per string.
            bool split = (xAxisCol.FieldID == "prop_data");
            List<Datum> result = RemotableDatumListToDatumList(rdl, split);

            for (int i = 0; i < result.Count; i++) {
                XAsixTitleMaxLength = Math.Max(XAsixTitleMaxLength, result[i].XAxis.ToString().Length);
            }

            return result;

        }

        static List<Datum> ReadResults(OdbcDataReader reader, bool hasSecondSeries) {
            var results = new List<Datum>();
            while (reader.Read()) {
                if (hasSecondSeries)
                    results.Add(new Datum(
                        reader.GetValue(0) /*xaxis*/,
                        reader.GetValue(1) /*series*/,
                        reader.GetInt32(2) /*y val*/
                    ));
                else
                    results.Add(new Datum(
                        reader.GetValue(0) /*xaxis*/,
                        reader.GetInt32(1) /*y val*/
                    ));
            }
            return results;
        }

        /// <summary>
        /// Without a series the two-argument constructor files the count under the event-count
        /// series. With split each parsed piece gets its own Datum carrying the full count:
        /// "4:name;2:en;" with 3 yields (name, 3) and (en, 3). Concatenating with "" turns a null x
        /// value into an empty string.
        /// </summary>
        void RemotableDatumToDatum(RemotableDatum rd, bool split, Action<Datum> callback) {
            if (rd.Series == null) {
                if (split) {
                    SplitVals("" + rd.XAxis, val => callback(new Datum(val, rd.Value)));
                }
                else {
                    callback(new Datum(rd.XAxis, rd.Value));
                }
            }
            else {
                if (split) {
                    SplitVals("" + rd.XAxis, val => callback(new Datum(val, rd.Series, rd.Value)));
                }
                else {
                    callback(new Datum(rd.XAxis, rd.Series, rd.Value));
                }
            }
        }

        /// <summary>
        /// A null list yields an empty list, which callers report as no results.
        /// </summary>
        List<Datum> RemotableDatumListToDatumList(List<RemotableDatum> rdl, bool split) {
            List<Datum> result = new List<Datum>();

            if (rdl != null) {
                foreach (RemotableDatum rd in rdl) {
                    RemotableDatumToDatum(rd, split, d => result.Add(d));
                }
            }

            return result;
        }

        static void SplitVals(string val, Action<string> callback) {
            // prop_data is special.  It's of the form "n:name;n:language;" where "n" is the
            // number of characters following the colon and preceeding the semicolon
            foreach (var s in PropDataParser.Parse(val))
                callback(s);
        }

    }
}
