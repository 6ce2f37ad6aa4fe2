// Stand-in for the AWS Auto Scaling client (no such package is served): which instances to describe.
using System.Collections.Generic;

namespace Amazon.AutoScaling.Model
{
    public class DescribeAutoScalingInstancesRequest
    {
        public List<string> InstanceIds { get; set; }
    }
}
