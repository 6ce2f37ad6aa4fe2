/*
 * Prepares the settings that an embedded map page renders into its markup. OnLoad reads the query
 * parameters, checks the repository connection and the map configuration, and then fills the
 * public properties for the configured map service: a Google key, or an Esri token, portal and
 * user. Any failure is logged and turned into an HTML-encoded ErrorString instead of propagating,
 * so the page still renders with whatever properties were set before the error.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;

namespace Obnevio.WebAccess
{
    public partial class EmbeddedMap : ConnectedPage
    {
        protected CssIncluder CssIncluder;
        protected FontCss FontCss;

        public string GoogleMapsJavaScriptApiKey { get; private set; }
        public string BingMapsApiKey { get; private set; }
        public string MapService { get; private set; }
        public string MapID { get; private set; }
        public string EsriToken { get; private set; }
        /// <summary>
        /// Raw expiry value copied from the ArcGIS token entry; it stays 0 when no token entry is
        /// returned.
        /// </summary>
        public long EsriTokenExpires { get; private set; }
        public long EsriTokenExpirationMinutes { get; private set; }
        public string EsriPortalUrl { get; private set; }
        public string EsriUsername { get; private set; }
        public string MapContainerType { get; private set; }
        public bool LeftPane { get; private set; }
        public string ErrorString { get; private set; }
        public string AddressText { get; private set; }
        public bool ReadOnly { get; private set; }
        public bool DebugMode { get; private set; }
        /// <summary>
        /// Stays 0 when the mapHeight parameter is absent; a non-numeric value makes Int32.Parse
        /// throw FormatException, which ends up in ErrorString.
        /// </summary>
        public int MapHeight { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                string repoName = Request.QueryString["repo"];
                string mapId = Request.QueryString["mapId"];
                string mapContainerType = Request.QueryString["mapContainerType"];
                string readOnlyParam = Request.QueryString["readonly"];
                string debugLevelParam = Request.QueryString["debugLevel"];
                string mapHeightStr = Request.QueryString["mapHeight"];
                string isLeftPaneVisibleStr = Request.QueryString["leftPane"];

                // The ArgumentException message is the name passed here, so the catch block shows
                // "Missing argument: mapId" or, for the next check, "Missing argument:
                // readOnlyParam".
                if (string.IsNullOrEmpty(mapId))
                {
                    throw new ArgumentException("mapId");
                }
                if (string.IsNullOrEmpty(readOnlyParam))
                {
                    throw new ArgumentException("readOnlyParam");
                }
                if (!string.IsNullOrEmpty(mapHeightStr))
                {
                    MapHeight = Int32.Parse(mapHeightStr);
                }

                WARepository repo = WebAccessSession.GetSessionObject(Session).ConnectionManager.GetRepositoryByName(repoName);
                repo.CheckConnected();

                // FontCss is set inside the same check, so it is updated only when CssIncluder is
                // non-null.
                if (CssIncluder != null)
                {
                    CssIncluder.RepoName = repoName;
                    FontCss.RepoName = repoName;
                }

                IConfiguration config = WAConfigHelper.GetConfiguration();
                if (config.MapSettings.MapsEnabled == false)
                {
                    throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("ERROR_MAPS_NOT_ENABLED"));
                }

                // Only these four container types are accepted; any other value, including a
                // missing one, ends as "Missing argument: mapContainerType".
                if (mapContainerType == "search" || mapContainerType == "import" || mapContainerType == "properties" || mapContainerType == "updateLocationDialog")
                {
                    MapContainerType = mapContainerType;
                }
                else
                {
                    throw new ArgumentException("mapContainerType");
                }

                // Any value other than exactly "1" leaves LeftPane false.
                if (isLeftPaneVisibleStr == "1")
                     LeftPane = true;

                MapService = config.MapSettings.EnabledMapService;
                // Encoded for placement inside a JavaScript string literal.
                MapID = HttpUtility.JavaScriptStringEncode(mapId);
                ReadOnly = StringUtil.GetBooleanValue(readOnlyParam, false);

                int debugLevel = 0;
                // TryParse fails on null or non-numeric input. A missing or invalid value, or a
                // value of 0 or below, gives false; "2" gives true.
                if (int.TryParse(debugLevelParam, out debugLevel) && debugLevel > 0)
                {
                    DebugMode = true;
                }
                else
                {
                    DebugMode = false;
                }

                if (MapService == "google")
                {
                    GoogleMapsJavaScriptApiKey = config.MapSettings.GoogleMapsJavaScriptApiKey;
                }
                else if (MapService == "bing")
                {
                    BingMapsApiKey = config.MapSettings.BingMapsApiKey;
                    // For "bing" the key is stored and then NotImplementedException is thrown,
                    // which the general catch turns into ErrorString.
                    throw new NotImplementedException("Bing maps not implemented");
                }
                else if (MapService == "esri")
                {
                    EsriHelper.ArcGISToken arcGISTokenEntry = EsriHelper.GetArcGISToken(repo);
                    // A null token entry leaves the Esri user, token and expiry at their defaults,
                    // while the expiration minutes and portal URL are still read from
                    // configuration.
                    if (arcGISTokenEntry != null)
                    {
                        EsriUsername = arcGISTokenEntry.Username;
                        EsriToken = arcGISTokenEntry.Token;
                        EsriTokenExpires = arcGISTokenEntry.TokenExpiresRaw;
                    }
                    EsriTokenExpirationMinutes = config.MapSettings.EsriTokenExpirationMinutes;
                    EsriPortalUrl = config.MapSettings.EsriPortalUrl;
                }
                else
                {
                    throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("ERROR_NO_MAP_CONFIGURED"));
                }

                // Reached only when every check above has passed.
                RepositoryName = repo.Name;
            }
            catch (ArgumentException argException)
            {
                // Argument failures get the "Missing argument:" prefix; all other exceptions
                // report only their message.
                Logger.LogImportantException(argException);
                ErrorString = Server.HtmlEncode(String.Format("Missing argument: {0}", argException.Message));
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                ErrorString = Server.HtmlEncode(ex.Message);
            }
        }
    }
}
