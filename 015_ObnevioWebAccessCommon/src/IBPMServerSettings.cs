/*
 * Contract for a settings object holding an enabled flag and a URL.
 */
using System.Configuration.Provider;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public interface IBPMServerSettings
    {
        bool Enabled { get; set; }
        string Url { get; set; }
    }
}
