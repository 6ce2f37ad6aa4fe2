// Stand-in for the App Metrics Prometheus formatter (the served 1.1.2 fits App Metrics 1.x only): adds the plain text formatter to a metrics builder.
namespace App.Metrics.Formatters.Prometheus
{
    public static class MetricsPrometheusFormatterBuilder
    {
        public static IMetricsBuilder AsPrometheusPlainText(this IMetricsOutputFormattingBuilder builder)
        {
            return builder.Using(new MetricsPrometheusTextOutputFormatter());
        }
    }
}
