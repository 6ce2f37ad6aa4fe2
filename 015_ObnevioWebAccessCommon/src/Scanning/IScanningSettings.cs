/*
 * Scanning settings: a read-only RsaLogin flag plus writable performance-trace options.
 */
namespace Obnevio.WebAccess.Common.Scanning;

public interface IScanningSettings
{
    bool RsaLogin { get; }

    bool PerformanceEnabled { get; set; }

    bool UseFlatFilePerformanceTrace { get; set; }

    string PerformanceFlatFilePath { get; set; }

    int FlatFileFlushTimer { get; set; }
};
