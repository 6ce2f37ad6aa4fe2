namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Map settings; the browser keys and the server-side geocoding keys are kept apart.
    /// </summary>
    public interface IMapIntegrationSettings
    {
        /// <summary>
        /// Gets and sets the MapsEnabled boolean.
        /// </summary>
        bool MapsEnabled { get; set; }

        /// <summary>
        /// Gets and sets the Map Service.
        /// </summary>
        string EnabledMapService { get; set; }

        /// <summary>
        /// Gets and sets the External Map Service (currently only Esri is supported).
        /// </summary>
        string ExternalMapService { get; set; }

        /// <summary>
        /// Gets or sets the Google Maps JavaScript API key that is used by the browser to show Google Map for location of the records.
        /// </summary>
        string GoogleMapsJavaScriptApiKey { get; set; }

        /// <summary>
        /// Gets or sets the Google Maps Geocoding API key that is used by the server side to a geographic coordinate based on a provided physical address.
        /// </summary>
        string GoogleMapsGeocodingApiKey { get; set; }

        /// <summary>
        /// Gets or sets the Bing Maps API key that is used by the browser to show Bing Map for location of the records.
        /// </summary>
        string BingMapsApiKey { get; set; }

        /// <summary>
        /// Gets or sets the ESRI Geocoding Client ID.
        /// </summary>
        string EsriGeocodingClientID { get; set; }

        /// <summary>
        /// Gets or sets the ESRI Geocoding Client Secret.
        /// </summary>
        string EsriGeocodingClientSecret { get; set; }

        /// <summary>
        /// Gets or sets the ESRI Portal URL.
        /// </summary>
        string EsriPortalUrl { get; set; }

        /// <summary>
        /// Gets the ESRI token expiration time in minutes.
        /// </summary>
        int EsriTokenExpirationMinutes { get; }
    }
}
