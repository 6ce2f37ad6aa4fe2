/*
 * Resolves map settings from two sources. In on-premise mode the GoogleMapsJavaScriptAPIKey,
 * GoogleMapsGeocodingAPIKey and DisableGoogleMaps app settings take precedence; otherwise the
 * config element's attributes apply. Setters write only the attributes, so in on-premise mode a
 * stored value can stay hidden behind an app setting. Service names and the Esri portal URL are
 * kept in lower case, and changes to Esri settings clear EsriHelper's cache.
 */
using Obnevio.WebAccess.Common.Util;
using NLog;
using System;
using System.Configuration;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class MapIntegrationSettings : ConfigNode, IMapIntegrationSettings
    {
        public MapIntegrationSettings(XPathNavigator node) : base(node)
		{
		}
		
		public bool MapsEnabled
		{
            get
            {
                // On-premise order: DisableGoogleMaps set to true forces false; otherwise a
                // non-empty JavaScript key forces true; with neither, the attributes decide as in
                // other modes.
                if (OperationMode.Mode == Mode.OnPremise)
                {
                    string cfgGoogleMapsJavaScriptAPIKey = ConfigurationManager.AppSettings["GoogleMapsJavaScriptAPIKey"];
                    bool cfgDisableGoogleMaps = StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["DisableGoogleMaps"], false);

                    if (cfgDisableGoogleMaps)
                    {
                        return false;
                    }

                    if (!string.IsNullOrEmpty(cfgGoogleMapsJavaScriptAPIKey))
                    {
                        return true;
                    }
                }

                // No chosen map service means disabled even when Enabled is true: Enabled="True"
                // with EnabledMapService="" returns false.
                if (string.IsNullOrEmpty(GetAttribute("EnabledMapService")))
                {
                    return false;
                }
                return StringUtil.GetBooleanValue(GetAttribute("Enabled"), false);
            }
			set
			{
                // Stored as "True" or "False", which the getter reads back through StringUtil.
                SetAttribute("Enabled", value ? "True" : "False");
			}
		}
        
		public string EnabledMapService
		{
            get
            {
                if (OperationMode.Mode == Mode.OnPremise)
                {
                    string cfgGoogleMapsJavaScriptAPIKey = ConfigurationManager.AppSettings["GoogleMapsJavaScriptAPIKey"];
                    bool cfgDisableGoogleMaps = StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["DisableGoogleMaps"], false);
                    // An on-premise Google key reports "google" whatever service is stored, unless
                    // DisableGoogleMaps is set.
                    if (!string.IsNullOrEmpty(cfgGoogleMapsJavaScriptAPIKey) && !cfgDisableGoogleMaps)
                    {
                        return "google";
                    }
                }

                // The value is lower-cased on read as well as on write, so "Bing" stored by hand
                // is returned as "bing".
                return GetAttribute("EnabledMapService").ToLower();
            }
            set
            {
                SetAttribute("EnabledMapService", value == null ? "" : value.ToLower());
            }
        }
        
		public string ExternalMapService
		{
            get
            {
                return GetAttribute("ExternalMapService").ToLower();
            }
            set
            {
                SetAttribute("ExternalMapService", value == null ? "" : value.ToLower());
            }
		}
		
		public string GoogleMapsJavaScriptApiKey
		{
            get
            {
                if (OperationMode.Mode == Mode.OnPremise)
                {
                    string cfgGoogleMapsJavaScriptAPIKey = ConfigurationManager.AppSettings["GoogleMapsJavaScriptAPIKey"];
                    bool cfgDisableGoogleMaps = StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["DisableGoogleMaps"], false);
                    // Lookup order: the on-premise app setting, then the
                    // GoogleMapsJavaScriptApiKey attribute, then the older shared GoogleMapsApiKey
                    // attribute.
                    if (!string.IsNullOrEmpty(cfgGoogleMapsJavaScriptAPIKey) && !cfgDisableGoogleMaps)
                    {
                        return cfgGoogleMapsJavaScriptAPIKey;
                    }
                }

                string googleMapsJavaScriptApiKey = GetAttribute("GoogleMapsJavaScriptApiKey");
                if (!string.IsNullOrEmpty(googleMapsJavaScriptApiKey))
                {
                    return googleMapsJavaScriptApiKey;
                }

                // Backwards compatibility
                return GetAttribute("GoogleMapsApiKey");
            }
            set
            {
                // Only the new attribute is written; setting an empty key makes the getter fall
                // back to GoogleMapsApiKey again if that attribute is present.
                SetAttribute("GoogleMapsJavaScriptApiKey", value == null ? "" : value);
            }
		}

        public string GoogleMapsGeocodingApiKey
        {
            get
            {
                if (OperationMode.Mode == Mode.OnPremise)
                {
                    string cfgGoogleMapsGeocodingAPIKey = ConfigurationManager.AppSettings["GoogleMapsGeocodingAPIKey"];
                    bool cfgDisableGoogleMaps = StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["DisableGoogleMaps"], false);
                    // Same order as the JavaScript key, but with its own app setting;
                    // DisableGoogleMaps still suppresses it, and the shared legacy attribute is
                    // the last fallback for both keys.
                    if (!string.IsNullOrEmpty(cfgGoogleMapsGeocodingAPIKey) && !cfgDisableGoogleMaps)
                    {
                        return cfgGoogleMapsGeocodingAPIKey;
                    }
                }

                string googleMapsGeocodingApiKey = GetAttribute("GoogleMapsGeocodingApiKey");
                if (!string.IsNullOrEmpty(googleMapsGeocodingApiKey))
                {
                    return googleMapsGeocodingApiKey;
                }

                // Backwards compatibility
                return GetAttribute("GoogleMapsApiKey");
            }
            set
            {
                SetAttribute("GoogleMapsGeocodingApiKey", value == null ? "" : value);
            }
        }

	    public string BingMapsApiKey
	    {
	        get
            {
                return GetAttribute("BingMapsApiKey");
            }
	        set
            {
                SetAttribute("BingMapsApiKey", value == null ? "" : value);
            }
	    }

        public string EsriGeocodingClientID
        {
            get
            {
                return GetAttribute("EsriGeocodingClientID");
            }
            set
            {
                SetAttribute("EsriGeocodingClientID", value == null ? "" : value);
                // Clearing follows the write, so the attribute already holds the new value when
                // the cache is emptied.
                EsriHelper.ClearCache();
            }
        }

        public string EsriGeocodingClientSecret
        {
            get
            {
                return GetAttribute("EsriGeocodingClientSecret");
            }
            set
            {
                SetAttribute("EsriGeocodingClientSecret", value == null ? "" : value);
                EsriHelper.ClearCache();
            }
        }

        public string EsriPortalUrl
        {
            get
            {
                return GetAttribute("EsriPortalUrl");
            }
            set
            {
                // The portal URL is lower-cased before storing; the client ID and secret are
                // stored as given.
                SetAttribute("EsriPortalUrl", value == null ? "" : value.ToLower());
                EsriHelper.ClearCache();
            }
        }

        public int EsriTokenExpirationMinutes
        {
            get
            {
                // The default is 20160 minutes, which is 14 days.
                int minutes = 20160;
                string esriTokenExpiration = GetAttribute("EsriTokenExpirationMinutes");
                // TryParse leaves minutes at 0 on failure, so the default is returned explicitly:
                // "0", "-5" or "abc" give 20160, while "60" gives 60.
                if (!string.IsNullOrEmpty(esriTokenExpiration) && int.TryParse(esriTokenExpiration, out minutes) && minutes > 0)
                {
                    return minutes;
                }

                return 20160;
            }
        }
    }
}
