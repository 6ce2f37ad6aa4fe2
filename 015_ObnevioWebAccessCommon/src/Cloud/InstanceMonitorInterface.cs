/*
 * Supplies the list of running web access hosts, either fixed from the FarmHostList app setting or
 * polled once a minute from the local Consul agent, which lists only instances whose health checks
 * pass. Both sources end up as the same JSON shape, an array of objects holding Node.Address,
 * cached in lastResponse so one parser handles either. When a poll returns text that differs from
 * the cache, the parsed host list is pushed to OnRunningListChanged subscribers.
 * GetRunningInstances parses the cached text and fetches only when nothing is cached yet.
 */
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common.Cloud
{
    internal class InstanceMonitorInterface : IDisposable
    {
        private Timer updateTimer;
        private const int TimerInterval = 60000;
        private string lastResponse;
        private object _lock = new object();

        public InstanceMonitorInterface()
        {
            var hosts = ConfigurationManager.AppSettings["FarmHostList"];
            if (string.IsNullOrEmpty(hosts))
            {
                // No fixed list: the first poll fires after one interval (60000 ms, one minute),
                // then every minute; until then lastResponse is null, so GetRunningInstances
                // fetches directly.
                updateTimer = new Timer(TimerElapsed, null, TimerInterval, TimerInterval);
            }
            else
            {
                var serializer = new JavaScriptSerializer();
                var instances = hosts.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                lastResponse = serializer.Serialize(instances.Select(host => new Wrapper { Node = new Node { Address = host.Trim() } }).ToArray());
            }
        }

        private void TimerElapsed(object unused)
        {
            // If the previous poll still holds the lock, this tick is skipped, so slow responses
            // never stack up.
            if (!Monitor.TryEnter(_lock))
            {
                return;
            }
            try
            {
                GetRunningInstancesJson();
            }
            catch (Exception e)
            {
                // A failed poll is logged and the cached list stays in place until a later tick
                // succeeds.
                Logger.LogImportantException(e);
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        public event Action<List<string>> OnRunningListChanged;

        public void Dispose()
        {
            updateTimer?.Dispose();
            updateTimer = null;
        }
        private string GetRunningInstancesJson()
        {
            HttpWebRequest httpWebRequest = WebRequest.Create("http://localhost:8500/v1/health/service/webaccess?passing") as HttpWebRequest;
            httpWebRequest.ContentType = "text/json";
            httpWebRequest.Method = "GET";
            using (var response = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    if (lastResponse == null || lastResponse != result)
                    {
                        lastResponse = result;
                        OnRunningListChanged?.Invoke(ExtractHostsFromJson(result));
                    }
                    return result;
                }
            }
        }
        private static List<string> ExtractHostsFromJson(string json)
        {
            var serializer = new JavaScriptSerializer();
            var wrappers = serializer.Deserialize<List<Wrapper>>(json);
            return wrappers.Select(node => node.Node.Address).ToList();
        }
        public IList<string> GetRunningInstances()
        {
            return ExtractHostsFromJson(lastResponse ?? GetRunningInstancesJson());
        }

        [Serializable]
        private class Node
        {
            public string Address { get; set; }
        }

        [Serializable]
        private class Wrapper
        {
            public Node Node { get; set; }
        }
    }
}
