/*
 * Severity levels for log events, from most severe to most verbose.
 */
using System.Security;

namespace Obnevio.IdentityModel
{
    public enum LFIMLogEventLevel
    {
        Critical,
        Error,
        Warning,
        Informational,
        Debug
    }
}
