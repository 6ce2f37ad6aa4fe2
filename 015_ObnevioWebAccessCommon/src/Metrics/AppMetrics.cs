using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Amazon.Util;
using App.Metrics;
using App.Metrics.Formatters.Prometheus;
using App.Metrics.Gauge;
using App.Metrics.Timer;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Metrics
{
    /// <summary>
    /// Class to handle metrics and setup based off of AppMetrics
    /// </summary>
    public class AppMetrics
    {
        /// <summary>
        /// Stays null when not in the default server mode; every public member checks the mode
        /// before using it.
        /// </summary>
        private readonly IMetricsRoot metricsRoot;
        /// <summary>
        /// Tags are static and shared by every instance; each new instance replaces them.
        /// </summary>
        private static MetricTags webClientAppMetricsTags;
        private static AppMetrics webClientAppMetrics;
        private ConcurrentDictionary<string, TimerOptions> timerOptionsDict = new ConcurrentDictionary<string, TimerOptions>();

        /// <summary>
        /// Creates an instance of AppMetrics with given settings
        /// </summary>
        /// <param name="options">Settings that define behavior of metrics</param>
        public AppMetrics(MetricsOptions options)
        {
            // Outside the default server mode no metrics are built and the instance stays empty.
            if (OperationMode.Mode != Mode.OnPremise)
            {
                return;
            }
            IMetricsBuilder metricsBuilder = new MetricsBuilder().Configuration.Configure(options);
            // Output is plain-text Prometheus, which WriteUsage looks up by formatter type.
            metricsRoot = MetricsPrometheusFormatterBuilder.AsPrometheusPlainText(metricsBuilder.OutputMetrics).Build();
            LoadAppMetricsTags();
            // Sets a constant "healthy" gauge of 1 so a scrape shows the instance as up.
            UpdateGauge(CreateGaugeOptions("healthy", Unit.None), 1d);
        }

        /// <summary>
        /// Creates appmetrics tags for WebAccess MetricTags
        /// </summary>
        private void LoadAppMetricsTags()
        {
            //default tags
            List<string> keysList = new List<string> { "app", "instanceId" };
            // Tags every metric with the instance id reported by EC2 instance metadata (the machine name off EC2).
            List<string> valuesList = new List<string> { "webaccess", EC2InstanceMetadata.InstanceId ?? Environment.MachineName };
            webClientAppMetricsTags = new MetricTags(keysList.ToArray(), valuesList.ToArray());
        }

        /// <summary>
        /// Creates snapshot of current MetricsRoot state and silently passes it on to metric reporting formatters
        /// </summary>
        /// <param name="outputStream"></param>
        public Task WriteUsage(Stream outputStream)
        {
            if (OperationMode.Mode != Mode.OnPremise)
            {
                return Task.CompletedTask;
            }
            MetricsDataValueSource snapshot = metricsRoot.Snapshot.Get();
            // First throws if no Prometheus text formatter was set up.
            return metricsRoot.OutputMetricsFormatters.OfType<MetricsPrometheusTextOutputFormatter>().First().WriteAsync(outputStream, snapshot, default(System.Threading.CancellationToken));
        }

        /// <summary>
        /// Returns default AppMetrics instance for WebAccess
        /// </summary>
        public static AppMetrics WebClientAppMetrics
        {
            get
            {
                // Lazily created with no lock, so two first calls at once may each build an
                // instance and one is dropped.
                if (webClientAppMetrics == null)
                {
                    webClientAppMetrics = new AppMetrics(new MetricsOptions() { ReportingEnabled = true, Enabled = true, DefaultContextLabel = "webclient" });
                }
                return webClientAppMetrics;
            }
        }

        /// <summary>
        /// Updates the value of a gauge metric
        /// </summary>
        /// <param name="options">GaugeOptions for naming</param>
        /// <param name="value">Value that the gauge should be set to</param>
        public void UpdateGauge(GaugeOptions options, double value)
        {
            if (OperationMode.Mode != Mode.OnPremise)
            {
                return;
            }
            Logger.LogMessage(Logger.LogLevel.Debug, $"Setting gauge {options.Name} to {value}");
            metricsRoot.Measure.Gauge.SetValue(options, webClientAppMetricsTags, value);
        }

        /// <summary>
        /// Create GaugeOptions instance from given name and unit
        /// </summary>
        /// <param name="name"></param>
        /// <param name="unit"></param>
        /// <returns>GaugeOptions instance with name and label</returns>
        public GaugeOptions CreateGaugeOptions(string name, Unit unit)
        {
            if (OperationMode.Mode != Mode.OnPremise)
            {
                // Returns null outside the default server mode, matching UpdateGauge, which
                // ignores it there.
                return null;
            }
            GaugeOptions options = new GaugeOptions();
            options.Name = name;
            options.MeasurementUnit = unit;
            return options;
        }
        /// <summary>
        /// Start a timer on the given measure
        /// </summary>
        /// <param name="timer"></param>
        public TimerContext? Time(TimerOptions timer)
        {
            if (OperationMode.Mode != Mode.OnPremise)
            {
                return null;
            }
            return metricsRoot.Measure.Timer.Time(timer, webClientAppMetricsTags);
        }

        /// <summary>
        /// Start a timer on the given measure with customized MetricTags
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="tags">Tags for the timer metric</param>
        public TimerContext? Time(TimerOptions timer, MetricTags tags)
        {
            if (OperationMode.Mode != Mode.OnPremise)
            {
                return null;
            }
            return metricsRoot.Measure.Timer.Time(timer, tags);
        }

        /// <summary>
        /// Record an instantaeous measurement to a given timer with WebClient tags
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="time">Milliseconds the </param>
        public void Time(TimerOptions timer, long time)
        {
            if (OperationMode.Mode != Mode.OnPremise)
            {
                return;
            }
            // This overload records without the WebClient tags.
            metricsRoot.Provider.Timer.Instance(timer).Record(time, TimeUnit.Milliseconds);
        }

        /// <summary>
        /// Create a TimerOptions instance from the given name, unit, and durationUnit
        /// </summary>
        /// <param name="name"></param>
        /// <param name="measurementUnit">Unit for the measurement value of the measured values (time here)</param>
        /// <param name="durationUnit">Unit for range of timer (ex: How many requests per second)</param>
        /// <param name="rateUnit">Unit for duration of timer (ex: Hours)</param>
        public TimerOptions CreateTimer(string name, Unit measurementUnit, TimeUnit durationUnit, TimeUnit rateUnit)
        {
            TimerOptions timer = new TimerOptions();
            timer.Name = name;
            timer.MeasurementUnit = measurementUnit;
            timer.DurationUnit = durationUnit;
            timer.RateUnit = rateUnit;
            // Only the first options object per name is kept in the dictionary; later calls still
            // return their new object.
            timerOptionsDict.TryAdd(name, timer);
            return timer;
        }

        /// <summary>
        /// Produces MetricTags for a given method, where methodFriendlyName is className.methodName, or less commonly just methodName
        /// Mainly used for web services, where the parameters of the calling method are passed
        /// </summary>
        /// <param name="methodFriendlyName">ClassName.MethodName or just MethodName</param>
        /// <returns></returns>
        public static MetricTags GetMetricTagsFromWebServiceNames(string methodFriendlyName)
        {
            // "Files.Open" gives className "Files" and methodName "Open"; anything without exactly
            // one dot becomes a single methodFriendlyName tag.
            string[] toks = methodFriendlyName.Split('.');
            if (toks.Length != 2)
            {
                return new MetricTags("methodFriendlyName", methodFriendlyName);
            }
            return new MetricTags(new string[] { "className", "methodName" }, toks);
        }
    }
}
