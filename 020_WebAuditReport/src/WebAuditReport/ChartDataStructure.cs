using System;
using System.Collections.Generic;
using System.Web;

namespace WebAuditReport
{
    /// <summary>
    /// Serialized shape of one chart: labels[i] pairs with data[i] in every dataset.
    /// </summary>
    public class ChartDataStructure
    {
        //chart types
        public WebAuditReport.ChartControl.ChartStyle style;

        //list of labels for each value/bar, index same as datasets
        public readonly List<string> labels = new List<string>();

        //all the datasets in the chart (can be multiple series for line or legend)
        public readonly List<DataSet> datasets = new List<DataSet>();

    }
    /// <summary>
    /// One series of y values; data must stay aligned by index with the parent's labels.
    /// </summary>
    public class DataSet
    {
        //this value is the name of a dataset
        //for bar, this doesn't get used, but for line, this is the legend text
        public String label { get; set; }
        //the y values
        //for a bar chart, this is the height of the bar using label(x) as the bar name
        //for a line chart, this is the y value for a point at x
        public readonly List<Object> data = new List<Object>();
    }
}
