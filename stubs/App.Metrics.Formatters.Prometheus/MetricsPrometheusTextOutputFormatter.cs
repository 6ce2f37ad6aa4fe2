// Stand-in for the App Metrics Prometheus formatter (the served 1.1.2 fits App Metrics 1.x only): writes a metrics snapshot in the Prometheus text format.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using App.Metrics.Formatters;
using App.Metrics.Histogram;

namespace App.Metrics.Formatters.Prometheus
{
    public class MetricsPrometheusTextOutputFormatter : IMetricsOutputFormatter
    {
        public MetricsPrometheusTextOutputFormatter()
        {
            MetricFields = new MetricFields();
        }

        public MetricsMediaTypeValue MediaType
        {
            get { return new MetricsMediaTypeValue("text", "vnd.appmetrics.metrics.prometheus", "v1", "plain"); }
        }

        public MetricFields MetricFields { get; set; }

        /// <summary>
        /// Gauges, counters and meters as one sample each; timers and histograms as a summary
        /// (quantiles 0.5, 0.75, 0.95, 0.99, _sum and _count). A metric is named context_name in
        /// lower case, other characters as '_', with one TYPE line; its tags become labels.
        /// </summary>
        public Task WriteAsync(Stream output, MetricsDataValueSource metricsData, CancellationToken cancellationToken = default(CancellationToken))
        {
            var families = new Dictionary<string, KeyValuePair<string, StringBuilder>>();
            StringBuilder Family(string name, string type)
            {
                KeyValuePair<string, StringBuilder> family;
                if (!families.TryGetValue(name, out family))
                    families[name] = family = new KeyValuePair<string, StringBuilder>(type, new StringBuilder());
                return family.Value;
            }

            foreach (MetricsContextValueSource context in metricsData.Contexts)
            {
                foreach (var gauge in context.Gauges)
                    Line(Family(Name(context.Context, gauge), "gauge"), Name(context.Context, gauge), gauge.Tags, null, gauge.Value);
                foreach (var counter in context.Counters)
                    Line(Family(Name(context.Context, counter), "counter"), Name(context.Context, counter), counter.Tags, null, counter.Value.Count);
                foreach (var meter in context.Meters)
                    Line(Family(Name(context.Context, meter), "counter"), Name(context.Context, meter), meter.Tags, null, meter.Value.Count);
                foreach (var histogram in context.Histograms)
                    Summary(Family(Name(context.Context, histogram), "summary"), Name(context.Context, histogram), histogram.Tags, histogram.Value);
                foreach (var timer in context.Timers)
                    Summary(Family(Name(context.Context, timer), "summary"), Name(context.Context, timer), timer.Tags, timer.Value.Histogram);
            }

            var text = new StringBuilder();
            foreach (var family in families)
                text.Append("# TYPE ").Append(family.Key).Append(' ').Append(family.Value.Key).Append('\n').Append(family.Value.Value);
            byte[] bytes = new UTF8Encoding(false).GetBytes(text.ToString());
            return output.WriteAsync(bytes, 0, bytes.Length, cancellationToken);
        }

        private static void Summary(StringBuilder text, string name, MetricTags tags, HistogramValue value)
        {
            Line(text, name, tags, "quantile=\"0.5\"", value.Median);
            Line(text, name, tags, "quantile=\"0.75\"", value.Percentile75);
            Line(text, name, tags, "quantile=\"0.95\"", value.Percentile95);
            Line(text, name, tags, "quantile=\"0.99\"", value.Percentile99);
            Line(text, name + "_sum", tags, null, value.Sum);
            Line(text, name + "_count", tags, null, value.Count);
        }

        private static void Line(StringBuilder text, string name, MetricTags tags, string extra, double value)
        {
            var labels = new List<string>();
            for (int i = 0; i < tags.Count; i++)
                labels.Add(Clean(tags.Keys[i], false) + "=\"" + (tags.Values[i] ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"");
            if (extra != null)
                labels.Add(extra);
            text.Append(name);
            if (labels.Count > 0)
                text.Append('{').Append(string.Join(",", labels)).Append('}');
            text.Append(' ').Append(double.IsNaN(value) ? "NaN" : value.ToString("R", CultureInfo.InvariantCulture)).Append('\n');
        }

        /// <summary>The metric's name without its tags, after its context.</summary>
        private static string Name<T>(string context, MetricValueSourceBase<T> metric)
        {
            return Clean(context + "_" + (metric.IsMultidimensional ? metric.MultidimensionalName : metric.Name), true);
        }

        private static string Clean(string name, bool lowerCase)
        {
            var clean = new StringBuilder();
            foreach (char c in lowerCase ? (name ?? "").ToLowerInvariant() : name ?? "")
                clean.Append((c < 128 && char.IsLetterOrDigit(c)) || c == '_' ? c : '_');
            return clean.ToString();
        }
    }
}
