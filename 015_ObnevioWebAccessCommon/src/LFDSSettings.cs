/*
 * Exposes the LFDS config element as typed properties. Turning Enabled on or off also rewrites the
 * web.config authentication mode through LFDSIntegration, and RequireSSL is read from the live
 * federation configuration, not from the XML.
 */
using System.IdentityModel.Services;
using System.Xml.XPath;
using System.Web;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using NLog;

namespace Obnevio.WebAccess.Common
{
    internal class LFDSSettings : ConfigNode, ILFDSSettings
	{
		public LFDSSettings (XPathNavigator node) : base(node){}

        public bool Enabled
        {
            get 
            {
                // A set HideLFDS flag forces false on read; writing still goes through.
                HiddenFeatures hiddenFeatures = HiddenFeatures.GetHiddenFeatures();
                if (hiddenFeatures.HideLFDS)
                {
                    return false;
                }
                return StringUtil.GetBooleanValue(GetAttribute("Enabled"), false);
            }
            set 
			{
                // web.config is changed before the attribute is stored, so an exception there
                // leaves the stored flag unchanged.
                if (value == true)
                {
                    LFDSIntegration.EnableLFDSConfigurations();
                }
                else
                {
                    LFDSIntegration.DisableLFDSConfigurations();
                }

                SetAttribute("Enabled", value.ToString()); 
			}
        }

        public string IssuerUrl
        {
            get
            {
                return GetAttribute("IssuerUrl");
            }
            set
            {
                SetAttribute("IssuerUrl", value);
            }
        }

        public bool RequireSSL
        {
            get 
            {
                if (FederatedAuthentication.WSFederationAuthenticationModule != null)
                {
                    // True when either the WS-Federation configuration requires HTTPS or the
                    // session cookie handler requires SSL; false whenever the module is absent.
                    return ( FederatedAuthentication.FederationConfiguration.WsFederationConfiguration != null && FederatedAuthentication.FederationConfiguration.WsFederationConfiguration.RequireHttps) ||
                        (FederatedAuthentication.FederationConfiguration.CookieHandler != null && FederatedAuthentication.FederationConfiguration.CookieHandler.RequireSsl);
                }
                else
                {
                    return false;
                }
            }
        }

        public bool UseSSO
        {
            get
            {
                // Unlike Enabled, a missing UseSSO attribute gets true as the default argument.
                return StringUtil.GetBooleanValue(GetAttribute("UseSSO"), true);
            }
            set
            {
                SetAttribute("UseSSO", value.ToString());
            }
        }
	}
}
