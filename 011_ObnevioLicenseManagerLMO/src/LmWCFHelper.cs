/*
 * Resolves WCF client endpoints for the license manager service, its second contract and its token
 * service on a given host. ServiceHostInfo turns a "host" or "host:port" string, an endpoint type
 * and an SSL flag into a host key, a base URL and a client configuration endpoint name. Each
 * public Get method first tries a client built from the local configuration file. It keeps that
 * client only if its address equals the computed base URL. Otherwise it calls GetServiceEndpoint,
 * which downloads the host's metadata and caches the imported endpoints per host key in a
 * process-wide singleton. The two channel factory classes build typed channels from either a
 * binding and address or a configuration name.
 */
using System;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.ServiceModel.Description;

using Obnevio.LicenseManager.LMO.LicenseManagerService;
using Obnevio.LicenseManager.LMO.LicenseManagerSTS;
using Obnevio.LicenseManager.LMO.Resources;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Derived connection details for one host and endpoint type; every property is set once in the
    /// constructor and cannot be changed from outside afterwards.
    /// </summary>
    internal class ServiceHostInfo
    {
        internal EndpointType EndpointType { get; private set; }

        internal bool UseSsl { get; private set; }

        /// <summary>
        /// Could be just the host name on any port or the host name + port
        /// </summary>
        internal string OriginalInput { get; private set; }

        /// <summary>
        /// Either the host name provided or the host name part of the host + port
        /// </summary>
        internal string Host { get; private set; }

        /// <summary>
        /// The port to use. Defaults to the port for insecure or secure
        /// </summary>
        internal string Port { get; private set; }

        /// <summary>
        /// The key for refering to this host: host + ":" + port
        /// </summary>
        internal string HostKey { get; private set; }

        /// <summary>
        /// Constructed http(s)://host:port/path to the service
        /// </summary>
        internal string BaseAddress { get; private set; }

        /// <summary>
        /// Endpoint name in client configuration file
        /// </summary>
        internal string LocalEndpointConfigurationName { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fqdn"></param>
        /// <param name="endpointType"></param>
        /// <param name="bUseSsl"></param>
        internal ServiceHostInfo(string fqdn, EndpointType endpointType, bool bUseSsl)
        {
            EndpointType = endpointType;
            UseSsl = bUseSsl;

            // Without an explicit port the whole input is the host and the port depends on SSL:
            // "server1" with SSL gives Host "server1" and Port "5049".
            Host = OriginalInput = fqdn;
            Port = UseSsl ? "5049" : "5048";

            // Only input with exactly one colon is split: "server1:7000" gives Host "server1" and
            // Port "7000". Input with two or more colons keeps the whole string as Host and uses
            // the default port.
            string[] hostPort = fqdn.Split(':');
            if (hostPort.Length == 2)
            {
                Host = hostPort[0];
                Port = hostPort[1];
            }
            // HostKey is the cache key used by GetServiceEndpoint, so "server1" without SSL and
            // "server1:5048" share one cache entry.
            HostKey = Host + ":" + Port;

            switch (EndpointType)
            {
                case EndpointType.LicenseManagerService:
                    LocalEndpointConfigurationName = "LicenseManagerService";
                    BaseAddress = string.Format("{0}://{1}:{2}/LicenseManager/service",
                        UseSsl ? "https" : "http", Host, Port);
                    break;
                case EndpointType.AltLicenseManagerService:
                    LocalEndpointConfigurationName = "AltLicenseManagerService";
                    BaseAddress = string.Format("{0}://{1}:{2}/LicenseManager/service2",
                        UseSsl ? "https" : "http", Host, Port);
                    break;
                case EndpointType.StsService:
                    LocalEndpointConfigurationName = "LicenseManagerSTS";
                    BaseAddress = string.Format("{0}://{1}:{2}/LicenseManager/sts",
                        UseSsl ? "https" : "http", Host, Port);
                    break;
                case EndpointType.AltStsService:
                    LocalEndpointConfigurationName = "AltLicenseManagerSTS";
                    BaseAddress = string.Format("{0}://{1}:{2}/LicenseManager/sts2",
                        UseSsl ? "https" : "http", Host, Port);
                    break;
                case EndpointType.LicenseManagerService2:
                    LocalEndpointConfigurationName = "LicenseManagerService2";
                    BaseAddress = string.Format("{0}://{1}:{2}/LicenseManager/service",
                        UseSsl ? "https" : "http", Host, Port);
                    break;
                case EndpointType.AltLicenseManagerService2:
                    LocalEndpointConfigurationName = "AltLicenseManagerService2";
                    BaseAddress = string.Format("{0}://{1}:{2}/LicenseManager/service2",
                        UseSsl ? "https" : "http", Host, Port);
                    break;
                default:
                    // An EndpointType value other than the six handled above is rejected.
                    throw new InvalidOperationException();
            }
        }
    }

    internal class LicenseManagerWCFHelper
    {
        /// <summary>
        /// Holds the single helper instance; the explicit static constructor makes the runtime
        /// create it on first access to Singleton rather than at an earlier, unspecified time.
        /// </summary>
        private class Singleton
        {
            static Singleton() { }
            internal static LicenseManagerWCFHelper Instance = new LicenseManagerWCFHelper();
        }

        /// <summary>
        /// Service endpoints by endpoint type, keyed on the host's HostKey
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<EndpointType, ServiceEndpoint>> ServiceEndpoints { get; set; }

        private LicenseManagerWCFHelper()
        {
            // Host keys compare case-insensitively, so "Server1:5048" and "server1:5048" reuse the
            // same cached endpoints.
            ServiceEndpoints = new ConcurrentDictionary<string, ConcurrentDictionary<EndpointType, ServiceEndpoint>>(
                StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the imported endpoint for info's type and fetches metadata only on a cache miss.
        /// One fetch from BaseAddress + "/mex" fills every type of the same family (Alt or plain)
        /// that the service publishes, so later requests for the sibling types on that host key
        /// come from the cache. Throws if the metadata has no endpoints or lacks the requested
        /// contract; errors from the download itself propagate to the caller.
        /// </summary>
        private static ServiceEndpoint GetServiceEndpoint(ServiceHostInfo info)
        {
            // try get list of bindings
            ConcurrentDictionary<EndpointType, ServiceEndpoint> ServiceEndpointDictionary =
                Singleton.Instance.ServiceEndpoints.GetOrAdd(info.HostKey, new ConcurrentDictionary<EndpointType, ServiceEndpoint>());

            // A cache hit returns without any network call.
            if (ServiceEndpointDictionary.TryGetValue(info.EndpointType, out ServiceEndpoint endpoint))
                return endpoint;

            // first retrieve the service's esstential information
            EndpointAddress mexAddr = new EndpointAddress(info.BaseAddress + "/mex");

            // The metadata request uses transport security exactly when BaseAddress uses https.
            // The raised size limit lets a large metadata document be received.
            WSHttpBinding httpBinding = new WSHttpBinding(info.UseSsl ? SecurityMode.Transport : SecurityMode.None);
            httpBinding.MaxReceivedMessageSize = int.MaxValue;
            MetadataExchangeClient mexClient = new MetadataExchangeClient(httpBinding);

            // now import the endpoints from the service's metadata
            ServiceEndpointCollection endpoints = new WsdlImporter(mexClient.GetMetadata(mexAddr)).ImportAllEndpoints();

            // hopefully, something good was returned
            if (endpoints == null || endpoints.Count == 0)
                throw new Exception(Resource.ERR_INVALID_HOST);

            // Both branches map the same three contract names; the branch only decides whether the
            // endpoints are stored under the Alt types or the plain types.
            if (IsAltBinding(info.EndpointType))
            {
                foreach (ServiceEndpoint se in endpoints)
                {
                    // The size and reader quotas are raised on every imported WSHttpBinding so
                    // that large replies pass; other binding types stay as imported.
                    if (se.Binding as WSHttpBinding != null)
                    {
                        ((WSHttpBinding)se.Binding).MaxReceivedMessageSize = int.MaxValue;
                        ((WSHttpBinding)se.Binding).ReaderQuotas.MaxArrayLength = int.MaxValue;
                        ((WSHttpBinding)se.Binding).ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    }

                    // Endpoints with any other contract name are ignored; if two endpoints share a
                    // contract, the later one in the collection replaces the earlier one.
                    switch (se.Contract.Name)
                    {
                        case "ILicenseManager":
                            ServiceEndpointDictionary[EndpointType.AltLicenseManagerService] = se;
                            break;
                        case "ILicenseManager2":
                            ServiceEndpointDictionary[EndpointType.AltLicenseManagerService2] = se;
                            break;
                        case "ILFSecurityTokenService":
                            ServiceEndpointDictionary[EndpointType.AltStsService] = se;
                            break;
                    }
                }
            }
            else
            {
                foreach (ServiceEndpoint se in endpoints)
                {
                    // Same quota increase as in the Alt branch.
                    if (se.Binding as WSHttpBinding != null)
                    {
                        ((WSHttpBinding)se.Binding).MaxReceivedMessageSize = int.MaxValue;
                        ((WSHttpBinding)se.Binding).ReaderQuotas.MaxArrayLength = int.MaxValue;
                        ((WSHttpBinding)se.Binding).ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    }

                    switch (se.Contract.Name)
                    {
                        case "ILicenseManager":
                            ServiceEndpointDictionary[EndpointType.LicenseManagerService] = se;
                            break;
                        case "ILicenseManager2":
                            ServiceEndpointDictionary[EndpointType.LicenseManagerService2] = se;
                            break;
                        case "ILFSecurityTokenService":
                            ServiceEndpointDictionary[EndpointType.StsService] = se;
                            break;
                    }
                }

            }

            // The metadata can publish other contracts and still lack the one that was requested.
            if (false == ServiceEndpointDictionary.TryGetValue(info.EndpointType, out endpoint))
                throw new Exception(Resource.ERR_INVALID_HOST);

            return endpoint;
        }

        /// <summary>
        /// True for the three Alt types, whose base addresses use the /service2 and /sts2 paths.
        /// </summary>
        private static bool IsAltBinding(EndpointType type)
        {
            switch (type)
            {
                case EndpointType.AltLicenseManagerService:
                case EndpointType.AltLicenseManagerService2:
                case EndpointType.AltStsService:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns a client for the LicenseManagerService type, or for AltLicenseManagerService
        /// when bUseAltBinding is set. A client from the matching configuration entry is kept only
        /// if its address equals the computed base URL, ignoring case. On a mismatch the client is
        /// closed; any exception while building it, such as a missing entry, is discarded. Both
        /// cases fall through to metadata discovery.
        /// </summary>
        public static LicenseManagerClient GetLicenseManager(string fqdn, bool bUseSsl, bool bUseAltBinding = false)
        {
            // first try creating the factory using the local configuration file
            ServiceHostInfo info = new ServiceHostInfo(fqdn, bUseAltBinding ? EndpointType.AltLicenseManagerService : EndpointType.LicenseManagerService, bUseSsl);

            try
            {
                LicenseManagerClient LM = new LicenseManagerClient(info.LocalEndpointConfigurationName);
                if (LM.Endpoint.Address.Uri.AbsoluteUri.Equals(info.BaseAddress, StringComparison.OrdinalIgnoreCase))
                    return LM;
                else
                    LM.Close();
            }
            catch (Exception e)
            {
                string s = e.Message;
            }

            // get the host's service endpoint
            ServiceEndpoint endpoint = GetServiceEndpoint(info);

            // create the client using the found endpoint
            return new LicenseManagerClient(endpoint.Binding, endpoint.Address);
        }

        /// <summary>
        /// Same configuration-then-discovery sequence as GetLicenseManager, for the service "2"
        /// types, which GetServiceEndpoint matches to the ILicenseManager2 contract.
        /// </summary>
        public static LicenseManager2Client GetLicenseManager2(string fqdn, bool bUseSsl, bool bUseAltBinding = false)
        {
            // first try creating the factory using the local configuration file
            ServiceHostInfo info = new ServiceHostInfo(fqdn, bUseAltBinding ? EndpointType.AltLicenseManagerService2 : EndpointType.LicenseManagerService2, bUseSsl);
            try
            {
                LicenseManager2Client LM = new LicenseManager2Client(info.LocalEndpointConfigurationName);

                if (LM.Endpoint.Address.Uri.AbsoluteUri.Equals(info.BaseAddress, StringComparison.OrdinalIgnoreCase))
                    return LM;
                else
                    LM.Close();
            }
            catch (Exception e)
            {
                string s = e.Message;
            }

            // get the host's service endpoint
            ServiceEndpoint endpoint = GetServiceEndpoint(info);

            // create the client using the found endpoint
            return new LicenseManager2Client(endpoint.Binding, endpoint.Address);
        }

        /// <summary>
        /// Same sequence for the token service types, matched to the ILFSecurityTokenService
        /// contract in the metadata.
        /// </summary>
        public static LFSecurityTokenServiceClient GetLicenseManagerSts(string fqdn, bool bUseSsl, bool bUseAltBinding = false)
        {
            // first try creating the factory using the local configuration file
            ServiceHostInfo info = new ServiceHostInfo(fqdn, bUseAltBinding ? EndpointType.AltStsService : EndpointType.StsService, bUseSsl);
            try
            {
                LFSecurityTokenServiceClient LM = new LFSecurityTokenServiceClient(info.LocalEndpointConfigurationName);

                if (LM.Endpoint.Address.Uri.AbsoluteUri.Equals(info.BaseAddress, StringComparison.OrdinalIgnoreCase))
                    return LM;
                else
                    LM.Close();
            }
            catch (Exception e)
            {
                string s = e.Message;
            }

            // get the host's service endpoint
            ServiceEndpoint endpoint = GetServiceEndpoint(info);

            // create the client using the found endpoint
            return new LFSecurityTokenServiceClient(endpoint.Binding, endpoint.Address);
        }
    }

    /// <summary>
    /// Channel factory for the ILicenseManager contract. One constructor takes an explicit binding
    /// and address, for example from a metadata import; the other reads a named client
    /// configuration entry.
    /// </summary>
    public class LicenseManagerChannel : ChannelFactory<Obnevio.LicenseManager.LMO.LicenseManagerService.ILicenseManager>
    {
        public LicenseManagerChannel(System.ServiceModel.Channels.Binding binding, EndpointAddress endpoint) : base(typeof(LicenseManagerService.ILicenseManager))
        {
            // The base constructor that gets only the contract type sets no endpoint, so
            // InitializeEndpoint supplies the binding and address here.
            InitializeEndpoint(binding, endpoint);
        }

        public LicenseManagerChannel(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }
    }

    /// <summary>
    /// Same two construction paths as LicenseManagerChannel, for the token service contract.
    /// </summary>
    public class LicenseManagerStsChannel : ChannelFactory<LicenseManagerSTS.ILFSecurityTokenService>
    {
        public LicenseManagerStsChannel(System.ServiceModel.Channels.Binding binding, EndpointAddress endpoint) : base(typeof(LicenseManagerSTS.ILFSecurityTokenService))
        {
            InitializeEndpoint(binding, endpoint);
        }

        public LicenseManagerStsChannel(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }
    }
}
