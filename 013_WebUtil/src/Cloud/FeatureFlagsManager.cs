using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Web.Util.Cloud
{
    /// <summary>
    /// The feature flags of cloud accounts. The appSettings key "FeatureFlags" names the features
    /// turned on, comma separated; an entry "ACCOUNT:Feature" turns a feature on for one account only.
    /// </summary>
    public static class FeatureFlagsManager
    {
        public static IFeatureFlags GetFeatureFlags(string accountId)
        {
            HashSet<string> enabled = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string entry in (ConfigurationManager.AppSettings["FeatureFlags"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()))
            {
                int colon = entry.IndexOf(':');
                if (colon < 0)
                {
                    enabled.Add(entry);
                }
                else if (string.Equals(entry.Substring(0, colon), accountId, StringComparison.OrdinalIgnoreCase))
                {
                    enabled.Add(entry.Substring(colon + 1));
                }
            }
            return new FeatureFlags(enabled);
        }

        private class FeatureFlags : IFeatureFlags
        {
            private readonly HashSet<string> m_enabled;

            public FeatureFlags(HashSet<string> enabled)
            {
                m_enabled = enabled;
            }

            public bool EnableElasticSearch { get { return m_enabled.Contains("ElasticSearch"); } }

            public bool EnableACSGlobalizationSettings { get { return m_enabled.Contains("ACSGlobalizationSettings"); } }

            public bool EnableMediaTranscription { get { return m_enabled.Contains("MediaTranscription"); } }

            public bool EnableFileShare { get { return m_enabled.Contains("FileShare"); } }
        }
    }
}
