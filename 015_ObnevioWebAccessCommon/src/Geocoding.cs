using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Obnevio.WebAccess.Common
{
    /// <summary>Addresses of a place, from the geocoding service the map settings name (Google's, by its server key).</summary>
    public static class Geocoding
    {
        /// <summary>The addresses at the place, best first; none when no geocoding key is set.</summary>
        public static List<string> ReverseGeocode(WARepository repo, double longitude, double latitude)
        {
            List<string> addresses = new List<string>();
            IMapIntegrationSettings settings = Configuration.GetConfiguration().MapSettings;
            string key = settings == null ? null : settings.GoogleMapsGeocodingApiKey;
            if (string.IsNullOrEmpty(key))
            {
                return addresses;
            }
            string url = string.Format(CultureInfo.InvariantCulture,
                "https://maps.googleapis.com/maps/api/geocode/json?latlng={0},{1}&key={2}", latitude, longitude, Uri.EscapeDataString(key));
            using (WebClient client = new WebClient())
            {
                JObject response = JObject.Parse(client.DownloadString(url));
                JArray results = response["results"] as JArray;
                if (results != null)
                {
                    foreach (JToken result in results)
                    {
                        string address = (string)result["formatted_address"];
                        if (!string.IsNullOrEmpty(address))
                            addresses.Add(address);
                    }
                }
            }
            return addresses;
        }
    }
}
