// Stand-in for the AWS Auto Scaling client (no such package is served): the described instances.
using System.Collections.Generic;

namespace Amazon.AutoScaling.Model
{
    public class DescribeAutoScalingInstancesResponse
    {
        public List<AutoScalingInstanceDetails> AutoScalingInstances { get; set; }
    }
}
