/*
 * Reads and writes the group-level watermark, combining repository options (position, rotation,
 * size, header and footer) with an everyone-level intensity attribute kept in the user settings
 * cache. GetProperty builds a WebWatermark from both sources and fills in defaults where header,
 * footer or intensity are missing. SetProperty writes the options back, saves them, then updates
 * the intensity attribute and clears its cached group value. Each call fetches the options again
 * from the repository session, so the repository reference is the only state the handler holds.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// A class that helps manage the watermark on group level
    /// </summary>
    internal class GroupWatermarkHandler : IGroupWatermark
    {
        /// <summary>
        /// Header or footer size reported when that text is empty, in place of the stored size.
        /// </summary>
        private const int HeaderFooterDefaultPercentSize = 50;
        private const int DefaultIntensity = 100;

        WARepository m_repo;

        /// <summary>
        /// Contructor of the GroupWatermarkHandler class
        /// </summary>
        internal GroupWatermarkHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Get group level watermark properties
        /// </summary>
        public WebWatermark GetProperty()
        {       
            WebWatermark wmProperty = new WebWatermark();

            //get the group level watermark from Repository options
            RepositoryOptions repoOptions = RepositoryAccess.Repository.GetOptions(m_repo.Session);
            wmProperty.XPosition = repoOptions.WatermarkXPosition;
            wmProperty.YPosition = repoOptions.WatermarkYPosition;
            wmProperty.RotationAngle = repoOptions.WatermarkRotationAngle;
            // The option's point size is exposed as PercentSize, and SetProperty writes it back to
            // the same option.
            wmProperty.PercentSize = repoOptions.WatermarkPointSize;

            if (string.IsNullOrEmpty(repoOptions.WatermarkHeader))
            {
                wmProperty.Header = string.Empty;
                // With no header text, callers see size 50 even if another size is stored.
                wmProperty.HeaderPercentSize = HeaderFooterDefaultPercentSize;
            }
            else
            {
                wmProperty.Header = repoOptions.WatermarkHeader;
                wmProperty.HeaderPercentSize = repoOptions.WatermarkHeaderPointSize;
            }

            if (string.IsNullOrEmpty(repoOptions.WatermarkFooter))
            {
                wmProperty.Footer = string.Empty;
                wmProperty.FooterPercentSize = HeaderFooterDefaultPercentSize;
            }
            else
            {
                wmProperty.Footer = repoOptions.WatermarkFooter;
                wmProperty.FooterPercentSize = repoOptions.WatermarkFooterPointSize;
            }

            string intensity = m_repo.SettingsCache
                                   .GetUserSettings(m_repo, true)
                                   .GetEveryoneAttribute("[Settings]MinimumWatermarkIntensity");

            // TryParse sets Intensity to 0 when parsing fails, so the default is assigned again in
            // the else branch rather than relying on this line.
            wmProperty.Intensity = HostedDefaults.GetHostedDefaults().WatermarkIntensity;

            if (!string.IsNullOrEmpty(intensity) && int.TryParse(intensity, out wmProperty.Intensity))
            {
                // Only an upper cap applies: "150" becomes 100, while "-5" stays -5.
                wmProperty.Intensity = Math.Min(wmProperty.Intensity, DefaultIntensity);
            }
            else
            {
                // explicitly set to default value if intensity is not set
                wmProperty.Intensity = HostedDefaults.GetHostedDefaults().WatermarkIntensity;
            }

            return wmProperty;
        }

        /// <summary>
        /// Set group level watermark property
        /// </summary>
        /// <param name="wmProperty">WebWatermark object</param>
        public void SetProperty(WebWatermark wmProperty)
        {
            RepositoryOptions repoOptions = RepositoryAccess.Repository.GetOptions(m_repo.Session);
            repoOptions.WatermarkXPosition = wmProperty.XPosition;
            repoOptions.WatermarkYPosition = wmProperty.YPosition;
            repoOptions.WatermarkRotationAngle = wmProperty.RotationAngle;
            repoOptions.WatermarkPointSize = wmProperty.PercentSize;
            repoOptions.WatermarkHeader = wmProperty.Header;
            // Header must be non-null here. An empty header leaves the stored header size
            // unchanged, and GetProperty then reports 50 for it.
            if (wmProperty.Header.Length > 0)
            {
                repoOptions.WatermarkHeaderPointSize = wmProperty.HeaderPercentSize;
            }
            repoOptions.WatermarkFooter = wmProperty.Footer;
            if (wmProperty.Footer.Length > 0)
            {
                repoOptions.WatermarkFooterPointSize = wmProperty.FooterPercentSize;
            }
            // Options are saved before the intensity is written, so a failure in the settings
            // update does not undo them.
            repoOptions.Save();

            // A negative intensity leaves the stored attribute and its cache untouched.
            if (wmProperty.Intensity >= 0)
            {
                m_repo.SettingsCache.GetUserSettings(m_repo, true)
                                    .SetEveryoneAttribute("[Settings]MinimumWatermarkIntensity", wmProperty.Intensity.ToString());
                // Clears the cached group intensity once the attribute has changed.
                m_repo.RepositoryCacheManager.ResetGroupWatermarkIntensity();
            }
        }
    }
}
