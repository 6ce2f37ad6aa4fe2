using System.Web;
using System.ServiceModel;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Interface for controlling Web Access logging options.
	/// </summary>
	public partial interface ILoggingOptions
	{
		/// <summary>
		/// Gets or sets Web Access Cab's activity log level.
		/// </summary>
		Logger.LogLevel LogLevel { get;set;}
		/// <summary>
		/// Gets or sets Web Access Cab's trace log level
		/// </summary>
		Logger.LogLevel TraceLogLevel { get;set;}
		/// <summary>
		/// Gets or sets Web Access Cab's event log level
		/// </summary>
		Logger.LogLevel EventLogLevel { get;set;}
		/// <summary>
		/// Gets or sets the path for LFSO logging
		/// </summary>
		string LFSOTracePath { get;set;}
		/// <summary>
		/// enables/disables LFSO tracing
		/// </summary>
		bool LFSOTracingEnabled { get;set;}
		/// <summary>
		/// enables/disables the timing of operations (performance monitor)
		/// </summary>
		bool PerformanceMonitoringEnabled { get; set; }
		/// <summary>
		/// enables/disables the periodic health check
		/// </summary>
		bool HealthMonitoringEnabled { get; set; }
		/// <summary>
		/// enables/disables the periodic web statistics
		/// </summary>
		bool WebStatsMonitoringEnabled { get; set; }
		/// <summary>
		/// enables/disables the repository SDK's method tracing
		/// </summary>
		bool RepositoryAccessTracingEnabled { get; set; }
		/// <summary>
		/// the folder of the repository SDK's method trace
		/// </summary>
		string RepositoryAccessTracePath { get; set; }
		/// <summary>
		/// folder of the event log files (the web app's and its helper processes')
		/// </summary>
		string EventLogDirectory { get; set; }
		/// <summary>
		/// size at which a log file is rolled over
		/// </summary>
		long LogRolloverBytes { get; set; }
	}
}
