/*
 * Builds the group watermark text and layout settings for a repository, and
 * GetWXGroupWatermarksAll returns the two together. The first call to GetWXGroupWatermarks fixes
 * the StaticProperties and the configured watermark text for the life of the instance. Later calls
 * reuse them even when given another repository. Settings are rebuilt on each call from the
 * repository's options.
 */
using System;
using Obnevio.WebAccess.Common.Imaging;
using static Obnevio.WebAccess.Common.Imaging.BitmapCache;

namespace Obnevio.WebAccess.Common
{
    public class WXGroupWatermarks
    {
        bool m_hasLoadedWAWatermarkText = false;
        string m_waWatermarkText;
        StaticProperties m_statProps = null;
        string[] m_wxGroupWatermarks = null;
        IGSAccessDelegation.GroupWatermarkSettings m_wxGroupWatermarkSettings;

        public Tuple<string[], IGSAccessDelegation.GroupWatermarkSettings> GetWXGroupWatermarksAll(WARepository repo)
        {
            var wxGroupWatermarks = GetWXGroupWatermarks(repo);
            var wxGroupWatermarkSettings = GetWXGroupWatermarkSettings(repo);
            return new Tuple<string[], IGSAccessDelegation.GroupWatermarkSettings>(wxGroupWatermarks, wxGroupWatermarkSettings);
        }

        public string[] GetWXGroupWatermarks(WARepository repo)
        {
            if (m_statProps == null)
            {
                m_statProps = new StaticProperties(repo);
            }
            if (!m_hasLoadedWAWatermarkText)
            {
                m_hasLoadedWAWatermarkText = true;
                m_waWatermarkText = WAConfigHelper.GetWatermarkText();
            }
            // Null means no watermark: the text is missing, the user has no group watermark, or
            // the server has none.
            if (m_waWatermarkText == null || !m_statProps.UserHasGroupWatermark || !m_statProps.ServerHasWatermarks)
            {
                return null;
            }
            // Whitespace-only text yields a single empty entry, so callers get one blank entry
            // instead of null.
            if (string.IsNullOrWhiteSpace(m_waWatermarkText))
            {
                m_wxGroupWatermarks = new[] { string.Empty };
                return m_wxGroupWatermarks;
            }
            return new[] { SystemTokenReplacer.ReplaceTokensInGroupWatermark(repo, m_waWatermarkText) };
        }

        public IGSAccessDelegation.GroupWatermarkSettings GetWXGroupWatermarkSettings(WARepository repo)
        {
            var repoOptions = repo.RepositoryOptions;
            // Packs the two positions into one number, Y times three plus X; for example, Y 1 and
            // X 2 give 5.
            int fullPosition = (3 * repoOptions.WatermarkYPosition) + repoOptions.WatermarkXPosition;
            // Header and footer count as enabled only when their text is not blank, but the text
            // still goes through token replacement either way.
            var watermarkFooterEnabled = !string.IsNullOrWhiteSpace(repoOptions.WatermarkFooter);
            var watermarkHeaderEnabled = !string.IsNullOrWhiteSpace(repoOptions.WatermarkHeader);
            m_wxGroupWatermarkSettings = new IGSAccessDelegation.GroupWatermarkSettings(watermarkFooterEnabled,
                repoOptions.WatermarkFooterPointSize,
                SystemTokenReplacer.ReplaceTokensInGroupWatermark(repo, repoOptions.WatermarkFooter),
                watermarkHeaderEnabled,
                repoOptions.WatermarkHeaderPointSize,
                SystemTokenReplacer.ReplaceTokensInGroupWatermark(repo, repoOptions.WatermarkHeader),
                fullPosition,
                repoOptions.WatermarkRotationAngle,
                repoOptions.WatermarkPointSize);
            return m_wxGroupWatermarkSettings;
        }
    }
}
