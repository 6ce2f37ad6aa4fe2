// Stand-in for the AWS Auto Scaling client (no such package is served): the scale-in protection to set.
using System.Collections.Generic;

namespace Amazon.AutoScaling.Model
{
    public class SetInstanceProtectionRequest
    {
        public string AutoScalingGroupName { get; set; }
        public List<string> InstanceIds { get; set; }
        public bool ProtectedFromScaleIn { get; set; }
    }
}
