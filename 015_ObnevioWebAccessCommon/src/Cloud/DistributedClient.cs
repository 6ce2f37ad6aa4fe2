/*
 * Maps a hash key to one host in the current list of running instances by rendezvous hashing. That
 * mapping decides whether this machine owns the key and where a WCF folder-change client is aimed.
 * The host list comes from InstanceMonitorInterface at construction and is replaced whenever the
 * monitor raises its change event, so the same key can move to another host after the list
 * changes.
 */
using Obnevio.WebAccess.Common.Util;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Web;
using Web.Util;

namespace Obnevio.WebAccess.Common.Cloud
{
    internal class DistributedClient
    {
        private IList<string> activeInstances;
        private RendezvousStringHash hasher = new RendezvousStringHash();
        private InstanceMonitorInterface monitor = new InstanceMonitorInterface();

        public DistributedClient()
        {
            activeInstances = monitor.GetRunningInstances();
            // The handler swaps the reference to the whole new list, so a lookup that has already
            // read the old list finishes with it.
            monitor.OnRunningListChanged += (List<string> newInstances) => { activeInstances = newInstances; };
        }

        string GetHostForKey(string hashKey)
        {
            return hasher.Select(activeInstances, hashKey);
        }

        public bool CurrentHostMatchesKey(string hashKey)
        {
            string targetHost = GetHostForKey(hashKey);
            return Dns.GetHostEntry(Dns.GetHostName()).AddressList.Any(addr => addr.MapToIPv4().ToString() == targetHost);
        }
        public IFolderChange GetFolderChangeService(string hashKey)
        {
            string host = GetHostForKey(hashKey);
            string prefix = "/obnevio";
            // A "localhost" entry uses this site's own application path; other hosts are assumed
            // to use "/obnevio".
            if (host == "localhost")
            {
                prefix = HttpContext.Current.Request.ApplicationPath;
            }
            var endpoint = new EndpointAddress($"http://{host}{prefix}/App_Services/FolderNotification.svc");
            var channelFactory = new ChannelFactory<IFolderChangeService>("Obnevio.WebAccess.App_Services.FolderNotification");
            var channel = channelFactory.CreateChannel(endpoint);
            return new FolderChangeWrapper(channel);
        }
    }

    internal class DistributedHost
    {
        public DistributedHost()
        {

        }
    }
}
