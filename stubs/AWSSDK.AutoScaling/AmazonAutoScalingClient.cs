// Stand-in for the AWS Auto Scaling client (no such package is served): the Auto Scaling service is not here, so every request fails.
using System;
using Amazon;
using Amazon.AutoScaling.Model;

namespace Amazon.AutoScaling
{
    public class AmazonAutoScalingClient : IDisposable
    {
        private readonly RegionEndpoint m_region;

        public AmazonAutoScalingClient(RegionEndpoint region)
        {
            m_region = region;
        }

        private Exception Unavailable()
        {
            return new InvalidOperationException("The Auto Scaling service of " + (m_region == null ? "no region" : m_region.SystemName) + " is not reachable from here.");
        }

        public DescribeAutoScalingInstancesResponse DescribeAutoScalingInstances(DescribeAutoScalingInstancesRequest request)
        {
            throw Unavailable();
        }

        public SetInstanceProtectionResponse SetInstanceProtection(SetInstanceProtectionRequest request)
        {
            throw Unavailable();
        }

        public void Dispose()
        {
        }
    }
}
