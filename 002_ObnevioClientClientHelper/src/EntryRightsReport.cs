/*
 * Plain data holders for a tabular report. Each row is a ReportDatum array aligned with
 * columnNames and columnIsNumeric, holding display text beside the raw value.
 */
using System.Collections.Generic;

namespace Obnevio.Client.ClientHelper
{
    public class ReportDatum
    {
        public string strVal = "";
        public object rawVal = null;
    }

    public class EntryRightsReport
    {
        public List<string> columnNames = null;
        public List<bool> columnIsNumeric = null;
        public List<ReportDatum[]> reportRows = null;
        public string reportTitle = "";
        public string reportSubtitle = "";
        public string reportName = "";
    }
}
